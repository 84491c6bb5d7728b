// The game's bridge to the iOS channel SDK (no native side here): it keeps the calls the game makes
using System;
using System.Collections.Generic;

public class IOS_SDK : MelvaLio.Commom.MonoSingleton<IOS_SDK>
{
    public List<string> SentCalls = new List<string>();

    public void Send_IOS_Logout()
    {
        SentCalls.Add("Logout");
    }

    public void Send_IOS_Pay(string price, string serverId, string body, string playerId, string param, int diamond, Action<string> callback)
    {
        SentCalls.Add(string.Format("Pay {0} {1} {2} {3} {4} {5}", price, serverId, body, playerId, param, diamond));
    }
}
