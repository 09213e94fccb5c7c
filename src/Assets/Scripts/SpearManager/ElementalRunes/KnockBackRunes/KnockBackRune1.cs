/*
 * Adds 100 to the spear projectile's knockBack in Init, fetching the projectile itself instead of
 * calling base.Init.
 */
using UnityEngine;

public class KnockBackRune1 : BaseRune {
    public override void Init() {
        spearProjectile = gameObject.GetComponent<SpearProjectile>();

        knockBackModifer = 100f;
        spearProjectile.knockBack += knockBackModifer;
        spearRuneType = SpearRuneType.KnockBackRune1;
    }
}
