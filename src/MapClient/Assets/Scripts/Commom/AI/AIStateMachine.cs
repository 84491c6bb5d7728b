/*
 * Keeps one static map from command string to a multicast AIStatusHandlerDelegate. Handlers
 * registered for the same command are chained together, unregistering removes them, and
 * ProcessHandler runs the whole chain. The map is shared by every caller in the process.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Model;

/// <summary>
/// AI状态机
/// </summary>

public class AIStateMachine
{
    //状态机
    private static Dictionary<string, AIStatusHandlerDelegate> statusMachine = new Dictionary<string, AIStatusHandlerDelegate>();

    //注册命令
    public static void RegisterHandler(string command, AIStatusHandlerDelegate handler)
    {
        // Registering again for a known command chains onto the existing delegate, so processing
        // that command invokes all of them in registration order.
        if (statusMachine.ContainsKey(command))
        {
            statusMachine[command] += handler;
        }
        else
        {
            statusMachine[command] = handler;
        }
    }

    //注销命令
    public static void UnregisterHandler(string command, AIStatusHandlerDelegate handler)
    {
        if (statusMachine.ContainsKey(command))
        {
            // When only one delegate is left, the whole entry is removed, so a later
            // ProcessHandler for this command finds no key and does nothing.
            if (statusMachine[command].GetInvocationList().Length == 1)
            {
                statusMachine[command] -= handler;
                statusMachine[command] = null;
                statusMachine.Remove(command);
            }
            else
            {
                statusMachine[command] -= handler;
            }
        }
    }

    //处理命令
    public static void ProcessHandler(string command)
    {
        if (statusMachine.ContainsKey(command))
        {
            statusMachine[command]();
        }
    }
}
