/*
 * Adds 300 to the spear projectile's knockBack in Init, fetching the projectile itself instead of
 * calling base.Init.
 */
using UnityEngine;

public class KnockBackRune3 : BaseRune {
    public override void Init() {
        spearRuneType = SpearRuneType.KnockBackRune3;
        spearProjectile = gameObject.GetComponent<SpearProjectile>();

        knockBackModifer = 300f;
        spearProjectile.knockBack += knockBackModifer;
    }
}
