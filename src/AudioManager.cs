using UnityEngine;

/// <summary>
/// Plays the clear sound, and turns all sound of the game off and on. The switch is the global
/// listener's, so it still holds after another scene is loaded.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager _instance;//单例
    private AudioSource m_audioSource;

    private void Awake()
    {
        _instance = this;
        m_audioSource = gameObject.GetComponent<AudioSource>();
    }

    public void playNow()
    {
        m_audioSource.Play();
    }
    public void endAudio()
    {
        AudioListener.volume = 0;
    }
    public void startAudio()
    {
        AudioListener.volume = 1;
    }
}
