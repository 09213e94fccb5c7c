/*
 * Makes one to maxNumberOfItemsDropped weighted draws each time OnOpen runs, using integer weights
 * set in the inspector. Each draw takes one roll over the summed credit, key, rune and nothing
 * weights. A rune result makes two more rolls: one picks the rune kind (consumable, boat or
 * weapon) and one picks its quality tier. Every outcome is only written to the Unity log.
 */
using UnityEngine;

public class AIDrops : MonoBehaviour {

	[Header ("Consumables Variables")]
	public GameObject[] commonConsumables;
	public GameObject[] uncommonConsumables;
	public GameObject[] rareConsumables;
	public GameObject[] epicConsumables;
	public GameObject[] legendaryConsumables;

	[Header ("Boat Rune Variables")]
	public GameObject[] commonBoatRune;
	public GameObject[] uncommonBoatRune;
	public GameObject[] rareWeaponBoatRune;
	public GameObject[] epicWeaponBoatRune;
	public GameObject[] legendaryWeaponBoatRune;

	[Header ("Weapon Rune Variables")]
	public GameObject[] commonWeaponRune;
	public GameObject[] uncommonWeaponRune;
	public GameObject[] rareWeaponRune;
	public GameObject[] epicWeaponRune;
	public GameObject[] legendaryWeaponRune;

	/// <summary>
	/// Subtracted from the upper bounds of the common and uncommon consumable bands, and from the
	/// roll in the rare and epic lower-bound tests; as a float field that is not assigned here, it
	/// starts at 0.
	/// </summary>
	private float magicFindAjustment;

	/// <summary>
	/// These weights are summed for the first roll, so with the defaults 15+1+5+100 the roll spans
	/// 0 to 120.
	/// </summary>
	[Header ("Main Variables")]
	public int chanceOfCredits = 15;
	public int chanceOfKeys = 5;
	public int chanceOfRunes = 1;
	public int chanceOfNothing = 100;

	/// <summary>
	/// Inclusive upper bound on draws per opening, because OnOpen passes it plus one to the int
	/// Random.Range, whose max is exclusive.
	/// </summary>
	public int maxNumberOfItemsDropped = 4;

	/// <summary>
	/// Weights for the rune-kind roll; the defaults sum to 10, so that roll spans 0 to 9.
	/// </summary>
	public int chanceOfConsumableRuneType = 6;
	public int chanceOfBoatRuneType = 2;
	public int chanceOfWeaponRuneType = 2;

	/// <summary>
	/// The quality weights are summed too; the defaults give 1000, so the tier roll spans 0 to 999.
	/// </summary>
	[Header ("Chance of Rune Quality")]
	public int chanceOfCommonRune = 400;
	public int chanceOfUncommonRune = 300;
	public int chanceOfRareRune = 200;
	public int chanceOfEpicRune = 90;
	public int chanceOfLegendaryRune = 10;

	private float biomeLevel;

	void Update () {

	}

	void OnOpen () {
		// With the default of 4, an opening makes one to four draws, never zero.
		int itemsDrop = Random.Range (1, maxNumberOfItemsDropped + 1);

		for (int i = 0; i < itemsDrop; i++) {
			// Traced with the defaults: 0..14 logs credits; 15..20 logs keys, since the <= bound
			// admits six values; 21..119 falls through to nothing; only 120 reaches runes, because
			// that branch needs at least 15+100+5.
			int percentDrop = Random.Range (0, chanceOfCredits + chanceOfRunes + chanceOfKeys + chanceOfNothing);
			if (percentDrop < chanceOfCredits) {
				Debug.Log ("credits ");
			} else if (percentDrop >= chanceOfCredits && percentDrop <= chanceOfCredits + chanceOfKeys) {
				Debug.Log ("drop keys my homie ");
			} else if (percentDrop >= chanceOfCredits + chanceOfNothing + chanceOfKeys) {
				Debug.Log ("drop runes");
				// With the defaults, 0..6 selects consumable (<= 6), 7..8 selects boat and 9
				// selects weapon.
				int percentRxType = Random.Range (0, chanceOfBoatRuneType + chanceOfWeaponRuneType + chanceOfConsumableRuneType);
				// One tier roll is shared by whichever rune kind is chosen below.
				int percentRxClass = Random.Range (0, chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune);
				//possibillity of a consumable rune
				if (percentRxType <= chanceOfConsumableRuneType) {
					// With the adjustment at 0 these bands match the boat and weapon ones: 0..400
					// common, 401..700 uncommon, 701..900 rare, 901..990 epic, 991..999 legendary.
					// A nonzero adjustment moves only some bounds, so a roll can match no branch:
					// with an adjustment of 50, a roll of 380 fails common (380 > 350) and every
					// later test, and nothing is logged.
					if (percentRxClass <= chanceOfCommonRune - magicFindAjustment) {
						Debug.Log ("common");
					} else if (percentRxClass > chanceOfCommonRune && percentRxClass <= chanceOfCommonRune + chanceOfUncommonRune - magicFindAjustment) {
						Debug.Log ("uncommon");
					} else if (percentRxClass - magicFindAjustment > chanceOfCommonRune + chanceOfUncommonRune && percentRxClass <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune) {
						Debug.Log ("rare");
					} else if (percentRxClass - magicFindAjustment > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune && percentRxClass <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune) {
						Debug.Log ("epic");
					} else if (percentRxClass > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune && percentRxClass <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune) {
						Debug.Log ("legendary");
					}

					//possibillity of a boat rune
				} else if (percentRxType > chanceOfConsumableRuneType && percentRxType <= chanceOfConsumableRuneType + chanceOfBoatRuneType) {
					// The roll is always below the summed weights, so the final legendary upper
					// test never excludes it.
					if (percentRxClass <= chanceOfCommonRune) {
						Debug.Log ("common");
					} else if (percentRxClass > chanceOfCommonRune && percentRxClass <= chanceOfCommonRune + chanceOfUncommonRune) {
						Debug.Log ("uncommon");
					} else if (percentRxClass > chanceOfCommonRune + chanceOfUncommonRune && percentRxClass <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune) {
						Debug.Log ("rare");
					} else if (percentRxClass > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune && percentRxClass <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune) {
						Debug.Log ("epic");
					} else if (percentRxClass > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune && percentRxClass <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune) {
						Debug.Log ("legendary");
					}

					//possibillity of a weapon rune
				} else if (percentRxType > chanceOfConsumableRuneType + chanceOfBoatRuneType) {
					if (percentRxClass <= chanceOfCommonRune) {
						Debug.Log ("common");
					} else if (percentRxClass > chanceOfCommonRune && percentRxClass <= chanceOfCommonRune + chanceOfUncommonRune) {
						Debug.Log ("uncommon");
					} else if (percentRxClass > chanceOfCommonRune + chanceOfUncommonRune && percentRxClass <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune) {
						Debug.Log ("rare");
					} else if (percentRxClass > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune && percentRxClass <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune) {
						Debug.Log ("epic");
					} else if (percentRxClass > chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune && percentRxClass <= chanceOfCommonRune + chanceOfUncommonRune + chanceOfRareRune + chanceOfEpicRune + chanceOfLegendaryRune) {
						Debug.Log ("legendary");
					}
				}
			} else {
				Debug.Log ("drop nothing");
			}

		}

	}
}
