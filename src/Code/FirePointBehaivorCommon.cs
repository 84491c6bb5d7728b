using UnityEngine;
using MelvaLio.Game.MessagingServerClient;
using MelvaLio.Game.MessagingServerClient.Logic;
using MelvaLio.Game.Logic.Session;
using MelvaLio.InGame.Data;
using MelvaLio.Game.SessionDefine.Type;
using GameDefine;
using MelvaLio.UITools.Component;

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
