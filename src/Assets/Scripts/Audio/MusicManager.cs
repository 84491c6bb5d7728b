/*
 * Plays music, one-shot sounds and voice lines by name from Resources/Audio through three
 * AudioSources added to this object, or through sources on other objects when asked. Music and
 * target-less sounds share the music source, one-shots share the once source, and boss, teaching
 * and queued voices share the teach source. Queued voice names wait in a queue that Update drains
 * one at a time, each starting only when the teach source is silent. Every play goes through
 * PlayOn, which loads the clip and sets loop and volume before playing.
 */
using System.Collections.Generic;
using UnityEngine;

//游戏内音乐、音效、语音管理：音频按名字从Resources/Audio加载
public class MusicManager : MonoBehaviour
{
    private static MusicManager instance;
    public static MusicManager Instance
    {
        get { return instance; }
    }

    private AudioSource musicSource;                                //背景音乐
    private AudioSource onceSource;                                 //一次性音效
    private AudioSource teachSource;                                //教学、Boss语音
    private Queue<string> queueAudio = new Queue<string>();         //排队播放的语音

    void Awake()
    {
        instance = this;
        musicSource = gameObject.AddComponent<AudioSource>();
        onceSource = gameObject.AddComponent<AudioSource>();
        teachSource = gameObject.AddComponent<AudioSource>();
    }

    void Update()
    {
        // One queued voice starts per frame at most, only when no voice is playing; e.g. with A
        // and B queued, A starts, and B waits until A ends. A boss or teaching voice also holds
        // the queue back.
        if (queueAudio.Count > 0 && !teachSource.isPlaying)
        {
            PlayOn(teachSource, queueAudio.Dequeue(), false, 1f);
        }
    }

    //在obj上播放音效，obj为空时在背景音乐上播放
    public void PlayAudio(string audioName, bool isLoop, int priority, GameObject obj = null, float volume = 1f)
    {
        PlayOn(obj == null ? musicSource : GetSource(obj), audioName, isLoop, volume);
    }

    //isPlay为真时播放并返回音源，否则停止传入的音源
    public AudioSource PlayAudioOrStop(string audioName, bool isPlay, AudioSource source = null, GameObject obj = null)
    {
        if (!isPlay)
        {
            if (source != null)
            {
                source.Stop();
            }
            return null;
        }
        if (source == null)
        {
            // With neither a source nor an object, each call adds a new AudioSource to this
            // object; the caller keeps the returned source to stop it later, and the sound loops.
            source = obj == null ? gameObject.AddComponent<AudioSource>() : GetSource(obj);
        }
        PlayOn(source, audioName, true, 1f);
        return source;
    }

    //isCover为假时正在播放的音效不被打断
    public void PlayOnceAudio(string audioName, bool isCover)
    {
        // With isCover true the current one-shot is cut off, since PlayOn swaps the clip and
        // restarts.
        if (!isCover && onceSource.isPlaying)
        {
            return;
        }
        PlayOn(onceSource, audioName, false, 1f);
    }

    //Boss语音：正在播放语音时不播放
    public bool PlayBossAudio(string audioName)
    {
        // Answers false without playing when any voice, queued or teaching, is still playing.
        if (teachSource.isPlaying)
        {
            return false;
        }
        PlayOn(teachSource, audioName, false, 1f);
        return true;
    }

    //教学语音：打断当前语音
    public void PlayTeachAudio(string audioName)
    {
        // Clearing the queue drops voices still waiting, and PlayOn cuts off the current one.
        queueAudio.Clear();
        PlayOn(teachSource, audioName, false, 1f);
    }

    //排队播放语音
    public void PlayQueueAudio(string audioName)
    {
        queueAudio.Enqueue(audioName);
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    public void ClearData()
    {
        queueAudio.Clear();
        musicSource.Stop();
        onceSource.Stop();
        teachSource.Stop();
    }

    /// <summary>
    /// Reuses the object's first AudioSource or adds one, so repeated plays on an object share a
    /// source.
    /// </summary>
    private AudioSource GetSource(GameObject obj)
    {
        AudioSource source = obj.GetComponent<AudioSource>();
        if (source == null)
        {
            source = obj.AddComponent<AudioSource>();
        }
        return source;
    }

    private void PlayOn(AudioSource source, string audioName, bool isLoop, float volume)
    {
        // Resources.Load returns null for an unknown name, so Play then plays nothing.
        source.clip = Resources.Load<AudioClip>("Audio/" + audioName);
        source.loop = isLoop;
        source.volume = volume;
        source.Play();
    }
}
