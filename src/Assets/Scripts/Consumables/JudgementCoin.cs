/*
 * Epic consumable whose use draws a random category (rune, ship rune or consumable) and then a
 * random index into the array for that category.
 */
using UnityEngine;
using UnityEngine.UI;

public class JudgementCoin : BaseConsumable {
	BaseRune[] baseRune;
	BaseShipRune[] baseShipRune;
	BaseConsumable[] baseConsumables;

	public override void Init() {
		base.Init();
		quality = "Epic";
	}

	public override void OnUse() {
		base.OnUse();

		// The integer overload of Random.Range excludes its upper bound, so this yields 0 to 101.
		// Because the branches are tested in order, 33 and 66 fall into the earlier branch. The
		// variable is then reused to hold the array index.
		int randomSelection = Random.Range(0, 102);
		if (randomSelection >= 0 && randomSelection <= 33) {
			randomSelection = Random.Range(0, baseRune.Length);
		} else if (randomSelection >= 33 && randomSelection <= 66) {
			randomSelection = Random.Range(0, baseShipRune.Length);
		} else if (randomSelection >= 66 && randomSelection <= 99) {
			randomSelection = Random.Range(0, baseConsumables.Length);
		} else if (randomSelection == 100) {

		} else if (randomSelection == 101) {

		} else if (randomSelection == 102) {

		}

	}

	public override void UpdateConsumable() {
		base.UpdateConsumable();
	}

	public override void EndConsumableEffects() {
		base.EndConsumableEffects();
	}
}
