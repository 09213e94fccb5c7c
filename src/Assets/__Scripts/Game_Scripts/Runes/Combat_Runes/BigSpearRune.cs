/*
 * Enlarges the held spear. Equip adds 0.5 to the spear manager's shared size modifier and unequip
 * removes it, and each call rescales the held spear.
 */
using UnityEngine;

public class BigSpearRune : BaseRune {

    private float sizeModifier = 0.5f;


    public override void Init()
    {
        spearRuneType = SpearRuneType.BigSpearRune;
    }

    public override void OnEquip()
    {
        spearManager.sizeModifier += sizeModifier;
        // Equip scales by this rune's own 0.5, giving 1.5. Unequip uses the remaining shared
        // total, so with nothing left the scale returns to 1.
        spearManager.spearHeld.transform.localScale = new Vector3(1f + 1f * sizeModifier, 1f + 1f * sizeModifier, 1f + 1f * sizeModifier);
        base.OnEquip();
    }

    public override void OnUnequip()
    {
        spearManager.sizeModifier -= sizeModifier;
        spearManager.spearHeld.transform.localScale = new Vector3(1f + spearManager.sizeModifier, 1f + spearManager.sizeModifier, 1f + spearManager.sizeModifier);
        base.OnUnequip();
    }

        

}
