/*
 * Request progress states; Waiting is zero and so the default RequestState.
 */
using System.Net.Sockets;
using System.Security.Cryptography;
using MelvaLio.Base.Utils;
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
