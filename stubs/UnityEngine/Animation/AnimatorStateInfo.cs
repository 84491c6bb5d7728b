// Stand-in of UnityEngine.AnimatorStateInfo: the Animator's current state, named under "Base Layer.".
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string m_Name;

        internal AnimatorStateInfo(string name, float length, float normalizedTime)
        {
            m_Name = name;
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        public float length { get; }

        public float normalizedTime { get; }

        public int nameHash
        {
            // This always hashes the name under "Base Layer."; Unity uses the path within the
            // state's own layer.
            get { return m_Name == null ? 0 : Animator.StringToHash("Base Layer." + m_Name); }
        }

        public bool IsName(string name)
        {
            return m_Name != null && (name == m_Name || name == "Base Layer." + m_Name);
        }
    }
}
