/*
 * Builds a hulk AI with move, shoot and idle-stand states tagged with the BiochemicalHulk type
 * number, starting in idle stand.
 */
using UnityEngine;

public class BiochemicalHulk : AI
{
	public BiochemicalHulk(AIGetFunction function)
	{
		StateMove=new AIStateMove(function,this,(int)AIControl.AIType.BiochemicalHulk);
		StateShoot=new AIStateShoot(function,this,(int)AIControl.AIType.BiochemicalHulk);
		StateIdleStand=new AIStateIdleStand(function,this,(int)AIControl.AIType.BiochemicalHulk);
		State = StateIdleStand;
		GetFunction = function;
	}
}
