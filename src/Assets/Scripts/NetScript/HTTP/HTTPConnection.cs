using System.Net.Sockets;
using System.Security.Cryptography;
using MelvaLio.Scripts.Main;
using MelvaLio.Scripts.Utils;
using MelvaLio.Base.Utils;
using MelvaLio.Game.Session;
using UnityEngine;

namespace MelvaLio.Scripts.NetScript.HTTP
{
    public enum RequestState
    {
        Waiting,
        Reading,
        Done
    }
}
