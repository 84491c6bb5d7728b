// Stand-in of UnityEngine.Audio.AudioMixer: the namespace src names with a using; no member of it is used.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}
