/*
 * Holds the game's sound clips behind a static instance that other scripts read. It sets up the
 * looping music source and applies the saved sound setting to the global AudioListener.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManagerScript : MonoBehaviour
{
    public static AudioManagerScript audioScript;

    public AudioClip takeDamage;
    public AudioClip gameOver;
    public AudioClip BGM;
    public AudioClip BGM2;
    public AudioClip goalGet;

    public AudioClip buttonPress;

    public AudioClip gearClink;
    public AudioClip pew;
    public AudioClip gear;

    public AudioSource s_BGM;

    void Start()
    {
        audioScript = this;

        s_BGM.clip = BGM2;
        s_BGM.loop = true;
        s_BGM.volume = 0.8f;
        // Sound stays on unless "sounds" was saved as something other than 1. Turning it off both
        // pauses and mutes the listener.
        if (PlayerPrefs.GetInt("sounds", 1) == 1)
        {
            AudioListener.pause = false;
            AudioListener.volume = 1f;
        }
        else{
            AudioListener.pause = true;
            AudioListener.volume = 0f;
        }
    }

    public void AudioControl(bool pause, float volume){
        AudioListener.pause = pause;
        AudioListener.volume = volume;
    }
}
