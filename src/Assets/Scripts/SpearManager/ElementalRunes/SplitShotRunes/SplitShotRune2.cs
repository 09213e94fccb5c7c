/*
 * Splits one thrown spear into a fan of clones. Init adds 3 to the projectile's shared
 * splitShotTotal, and only the rune that finds no earlier split-shot rune on that projectile
 * becomes the spawner. After the throw, each SpecialEffectWhileReleased call spawns one angled
 * clone, alternating sides, until the total is reached. The original spear is then destroyed.
 */
using UnityEngine;

public class SplitShotRune2 : BaseRune {
    private int splitShots = 3;
    private int splitShotCounter;
    private GameObject spear;
    private GameObject newSpear;
    private SpearProjectile newSpearProjectile;
    private bool originalSpear;

    private SplitShotRune2 splitShotRune2;

    public override void Init() {
        base.Init();

        spearProjectile = gameObject.GetComponent<SpearProjectile>();
        spearProjectile.splitShotTotal += splitShots;
        // hasSplitShot marks that a split-shot rune has already claimed this projectile. If this
        // rune shares it with another split rune, only the first one initialised spawns clones,
        // using the summed total.
        if (!spearProjectile.hasSplitShot) {
            originalSpear = true;
        }
        spearProjectile.hasSplitShot = true;
        spear = gameObject;
    }

    public override void SpecialEffectWhileReleased() {
        base.SpecialEffectWhileReleased();
        if (spearManager.hasShot && splitShotCounter < spearProjectile.splitShotTotal && originalSpear) {
            splitShotCounter++;
            SplitShot();
        }
    }

    private void SplitShot() {
        float rotationModifier;
        // The angle step is 3 degrees for six or fewer splits and 2 degrees for more.
        if (spearProjectile.splitShotTotal <= 6) {
            rotationModifier = 3f;
        }
        else {
            rotationModifier = 2f;
        }

        Vector2 newDirection = spearProjectile.direction;
        spearProjectile.splitShotCounter++;
        // Angles grow with the projectile's counter and alternate sign: with a total of 3, the
        // clones leave at -3, +6 and -9 degrees.
        if (splitShotCounter % 2 == 0) {
            newDirection = RotateVector(newDirection, rotationModifier * spearProjectile.splitShotCounter * Mathf.Deg2Rad);
        }
        else {
            newDirection = RotateVector(newDirection, -rotationModifier * spearProjectile.splitShotCounter * Mathf.Deg2Rad);
        }

        // Each clone starts one direction vector ahead of the current spear position.
        newSpear = Instantiate(spear, (Vector2)transform.position + newDirection, transform.rotation) as GameObject;

        newSpearProjectile = newSpear.GetComponent<SpearProjectile>();
        splitShotRune2 = newSpear.GetComponent<SplitShotRune2>();
        splitShotRune2.splitShotCounter++;

        newSpearProjectile.speed = spearProjectile.speed;
        newSpearProjectile.direction = newDirection;
        if (splitShotCounter == spearProjectile.splitShotTotal) {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Standard counter-clockwise 2D rotation; (0, 1) turned by 90 degrees gives (-1, 0).
    /// </summary>
    private Vector2 RotateVector(Vector2 v, float radians) {
        Vector2 newVector = new Vector2 {
            x = v.x * Mathf.Cos(radians) - v.y * Mathf.Sin(radians),
            y = v.x * Mathf.Sin(radians) + v.y * Mathf.Cos(radians)
        };
        return newVector;
    }
}
