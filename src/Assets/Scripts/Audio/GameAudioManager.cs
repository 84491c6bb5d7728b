/*
 * Plays UI sounds by name from Resources/Audio through one AudioSource on this object, each new
 * sound replacing the one before.
 */
using UnityEngine;

//界面音效管理：按名字从Resources/Audio加载并播放一次
public class GameAudioManager : MonoBehaviour
{
    public const string UI_Button_Common = "UI_Button_Common";

    private static GameAudioManager instance;
    public static GameAudioManager Instance
    {
        get { return instance; }
    }

    private AudioSource audioSource;

    void Awake()
    {
        // Instance is set only here, so it stays null until this Awake runs, and a later instance
        // takes it over.
        instance = this;
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    public void PlayAudionOnce(string audioName)
    {
        audioSource.clip = Resources.Load<AudioClip>("Audio/" + audioName);
        audioSource.loop = false;
        audioSource.Play();
    }
}
