/*
 * Declares a BaseBiome subclass that adds no members of its own.
 */
using UnityEngine;

public class CrystalBiomeManager : BaseBiome
{

}
