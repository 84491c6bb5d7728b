/*
 * Implements FirePointBehavior by storing the AIGetFunction and AI passed to its constructor.
 */
using UnityEngine;
using MelvaLio.InGame.Data;

public class FirePointBehaivorCommon : FirePointBehavior
{
	private AIGetFunction getFunction;
	private AI getAI;

	public FirePointBehaivorCommon(AIGetFunction function, AI ai)
	{
		getFunction = function;
		getAI = ai;
	}

	public void FirePoint()
	{
	}
}
