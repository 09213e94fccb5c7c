/*
 * Adds 200 to the spear projectile's knockBack in Init, fetching the projectile itself instead of
 * calling base.Init.
 */
using UnityEngine;

public class KnockBackRune2 : BaseRune {
    public override void Init() {
        spearRuneType = SpearRuneType.KnockBackRune2;
        spearProjectile = gameObject.GetComponent<SpearProjectile>();

        knockBackModifer = 200f;
        spearProjectile.knockBack += knockBackModifer;
    }
}
