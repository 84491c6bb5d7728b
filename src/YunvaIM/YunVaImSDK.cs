/*
 * Records each IM call as a text line in Calls and, for calls expecting an answer, keeps a
 * one-shot callback keyed by protocol. Message classes queue themselves on
 * YunVaImInterface.eventQueue when built; Update drains that queue each frame, giving each event
 * first to its waiting callback, if any, then to EventListenerManager's listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace YunvaIM
{
    /// <summary>
    /// 云娃IM接口: 记录调用, 每帧把消息队列中的消息交给回调和监听者
    /// </summary>
    public class YunVaImSDK : MonoBehaviour
    {
        private static YunVaImSDK _instance;

        /// <summary>
        /// One entry per call, the method name plus some arguments: YunVa_Init with appId 7 adds
        /// "YunVa_Init 7".
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        /// <summary>
        /// At most one pending callback per protocol; a later Wait on the same protocol replaces
        /// the earlier one.
        /// </summary>
        private readonly Dictionary<ProtocolEnum, Action<object>> callbacks = new Dictionary<ProtocolEnum, Action<object>>();

        public static YunVaImSDK instance
        {
            get
            {
                // Built lazily on a GameObject kept across scene loads; Unity's == also counts a
                // destroyed instance as null, so a new one is made.
                if (_instance == null)
                {
                    GameObject go = new GameObject("YunVaImSDK");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<YunVaImSDK>();
                }
                return _instance;
            }
        }

        private void Wait<T>(ProtocolEnum protocol, Action<T> callback) where T : class
        {
            // The as cast hands the callback null, rather than throwing, when the data is not a T.
            callbacks[protocol] = data => callback(data as T);
        }

        public int YunVa_Init(int context, uint appId, string path, bool isTest)
        {
            Calls.Add("YunVa_Init " + appId);
            return 0;
        }

        public void YunVaOnLogin(string tt, string gameServerId, string[] wildCard, int readStatus, Action<ImThirdLoginResp> callback)
        {
            Calls.Add("YunVaOnLogin " + tt + " " + gameServerId + " " + string.Join(",", wildCard));
            Wait(ProtocolEnum.IM_THIRD_LOGIN_RESP, callback);
        }

        public void YunVaLogOut()
        {
            Calls.Add("YunVaLogOut");
        }

        public void YunVaGetThirdBindInfo(int appId, string uid, Action<ImGetThirdBindInfoResp> callback)
        {
            Calls.Add("YunVaGetThirdBindInfo " + uid);
            Wait(ProtocolEnum.IM_GET_THIRD_BIND_INFO_RESP, callback);
        }

        public int SendChannelTextMessage(string text, string wildCard, Action<ImChannelSendMsgResp> callback, string ext1, string expand)
        {
            Calls.Add("SendChannelTextMessage " + wildCard + " " + text + " " + ext1);
            Wait(ProtocolEnum.IM_CHANNEL_SEND_MSG_RESP, callback);
            return 0;
        }

        public int SendP2PTextMessage(int userId, string text, Action<ImChatFriendResp> callback, string flag, string ext)
        {
            Calls.Add("SendP2PTextMessage " + userId + " " + text + " " + ext);
            Wait(ProtocolEnum.IM_CHAT_FRIEND_RESP, callback);
            return 0;
        }

        /// <summary>
        /// Loops until the queue is empty, so events queued by callbacks during the loop still go
        /// out this frame.
        /// </summary>
        private void Update()
        {
            while (YunVaImInterface.eventQueue.Count > 0)
            {
                InvokeEventClass evt = YunVaImInterface.eventQueue.Dequeue();
                Action<object> callback;
                if (callbacks.TryGetValue(evt.eventType, out callback))
                {
                    // Removed before the call, so a callback that calls Wait again for this
                    // protocol keeps its new registration.
                    callbacks.Remove(evt.eventType);
                    callback(evt.eventData);
                }
                // Listeners get every event, whether or not a callback took it.
                EventListenerManager.Invoke(evt.eventType, evt.eventData);
            }
        }
    }
}
