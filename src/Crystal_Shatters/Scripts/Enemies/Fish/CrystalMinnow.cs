/*
 * Pathfinding fish set to run from the player, with its animation speed randomized between 1.8 and
 * 2.2.
 */
using UnityEngine;

public class CrystalMinnow : BasePathFindingAI {

	private bool hasFlipped;
	private MinnowController minnowController;

	public override void Init()
	{
		base.Init();
		animator.speed = Random.Range(1.8f,2.2f);
		isRunningFromPlayer = true;
		hasFlipped = true;
		usingPathfinding = true;
	}

	public override void UpdateAI()
	{
		base.UpdateAI();
	}
}
