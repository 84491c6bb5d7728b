// Stand-in of UnityEngine.Animator: keeps its parameters and the state last played and since when; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        List<string> m_ParamNames = new List<string>();
        List<float> m_ParamValues = new List<float>();
        string m_State;
        float m_StartTime;
        float m_StartNormalized;

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            m_State = stateName;
            m_StartTime = Time.time;
            m_StartNormalized = normalizedTime;
        }

        /// <summary>
        /// The transition duration is ignored: the state switches at once, unlike Unity, which
        /// blends into it over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration)
        {
            Play(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = StateLength();
            float normalized = m_State == null ? 0f : m_StartNormalized + (Time.time - m_StartTime) * speed / length;
            return new AnimatorStateInfo(m_State, length, normalized);
        }

        // A state lasts as long as the controller's clip of its name, else one second.
        float StateLength()
        {
            if (m_State != null && runtimeAnimatorController != null && runtimeAnimatorController.animationClips != null)
            {
                foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                {
                    if (c != null && c.name == m_State && c.length > 0f)
                    {
                        return c.length;
                    }
                }
            }
            return 1f;
        }

        public void SetBool(string name, bool value)
        {
            SetFloat(name, value ? 1f : 0f);
        }

        public bool GetBool(string name)
        {
            return GetFloat(name) != 0f;
        }

        /// <summary>
        /// An unknown name adds the parameter in this stub, unlike Unity, where parameters come
        /// from the controller and an unknown one only gives a warning.
        /// </summary>
        public void SetFloat(string name, float value)
        {
            int i = m_ParamNames.IndexOf(name);
            if (i < 0)
            {
                m_ParamNames.Add(name);
                m_ParamValues.Add(value);
            }
            else
            {
                m_ParamValues[i] = value;
            }
        }

        public float GetFloat(string name)
        {
            int i = m_ParamNames.IndexOf(name);
            return i < 0 ? 0f : m_ParamValues[i];
        }
    }
}
