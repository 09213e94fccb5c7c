/*
 * A rune with no effect beyond BaseRune's shared initialisation.
 */
using UnityEngine;

public class EmptyRune : BaseRune
{

    public override void Init()
    {
        base.Init();
    }
}
