// Stand-in of Unity's coroutine types: Coroutine and the yield instructions the game waits on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal string m_MethodName;
        internal bool m_Done;
        internal object m_Waiting;
        internal int m_WaitFrame;
        internal float m_WaitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }

        // True when what the coroutine waits on is over; endOfFrame tells whether this is the end-of-frame pass.
        internal bool Ready(bool endOfFrame)
        {
            if (m_Waiting is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (m_Waiting is WaitForSeconds)
            {
                return Time.time >= m_WaitUntil;
            }
            Coroutine nested = m_Waiting as Coroutine;
            if (nested != null)
            {
                return nested.m_Done;
            }
            WWW www = m_Waiting as WWW;
            if (www != null)
            {
                return www.isDone;
            }
            return Time.frameCount > m_WaitFrame;
        }

        // Runs the coroutine until its next yield.
        internal void Step()
        {
            while (m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    m_Stack.Clear();
                    break;
                }
                if (!more)
                {
                    m_Stack.Pop();
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Waiting = current;
                m_WaitFrame = Time.frameCount;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                {
                    m_WaitUntil = Time.time + wait.m_Seconds;
                }
                return;
            }
            m_Done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

}
