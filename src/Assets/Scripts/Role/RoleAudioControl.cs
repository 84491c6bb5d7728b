/*
 * Plays clips by index from AudioClips on this object's AudioSource, adding one in Start if none
 * exists; any index outside the array is ignored.
 */
using UnityEngine;

public class RoleAudioControl : MonoBehaviour {

    AudioSource thisAudioSource;

    public AudioClip[] AudioClips;
    //AudioClips
    //1.开火
    //2.受击



    void Start()
    {
        thisAudioSource = transform.GetComponent<AudioSource>();
        if(thisAudioSource == null)
        {
            thisAudioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    //播放声音
    public void PlayAudio(int type)
    {
        if(type >= 0 && type<AudioClips.Length)
        {
            // Replacing the clip and calling Play restarts the source, so a new request cuts off
            // the sound already playing.
            thisAudioSource.clip = AudioClips[type];
            thisAudioSource.Play();
        }
    }
}
