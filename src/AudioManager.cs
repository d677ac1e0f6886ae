/*
 * Plays the game's short sounds (Resources/Sound/<name>) through one AudioSource on a GameObject
 * it creates. While closed AddSound plays nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : BaseManager<AudioManager>
{
    private const string SOUND_PATH = "Sound/";
    private Dictionary<string, AudioClip> m_ClipList;
    private AudioSource m_AudioSource;
    private bool m_IsOpen;

    /// <summary>
    /// Init must run before LoadSoundClip or AddSound, because it creates the clip table and the
    /// AudioSource that both of them use.
    /// </summary>
    public override bool Init(params object[] pParas)
    {
        m_ClipList = new Dictionary<string, AudioClip>();
        GameObject go = new GameObject("AudioManager");
        // The AudioSource lives on its own GameObject that survives scene loads, so loaded clips
        // and sound settings carry across scenes.
        DontDestroyOnLoad(go);
        m_AudioSource = go.AddComponent<AudioSource>();
        m_IsOpen = true;
        return true;
    }

    public void LoadSoundClip(string[] names)
    {
        for (int i = 0; i < names.Length; i++)
        {
            // Loading a name again replaces its clip. A failed load stores null, and AddSound
            // skips a null clip.
            m_ClipList[names[i]] = ResourcesLoader.loadResource<AudioClip>(SOUND_PATH + names[i]);
        }
    }

    public void OpenAudio()
    {
        m_IsOpen = true;
    }

    public void CloseAudio()
    {
        m_IsOpen = false;
        // Stop also cuts off one-shot sounds already playing, not only later ones.
        m_AudioSource.Stop();
    }

    public void AddSound(string name)
    {
        AudioClip clip;
        if (m_IsOpen && m_ClipList.TryGetValue(name, out clip) && clip != null)
        {
            // PlayOneShot lets several sounds overlap on the single source.
            m_AudioSource.PlayOneShot(clip);
        }
    }
}
