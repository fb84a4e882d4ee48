/*
 * Holds an AudioSource from the same GameObject and stops it on request, clearing the clip and the
 * name kept in currentPlaying. When the field is empty, both Start and stop look the source up on
 * the GameObject. If stop finds no source at all, it logs an error, resets currentPlaying and
 * returns.
 */
using UnityEngine;

public class AudioHelper : MonoBehaviour
{
    public AudioSource audioSource;
    public string currentPlaying;

    public void Start()
    {
        if (this.audioSource == null)
        {
            if (gameObject.GetComponent<AudioSource>() != null)
            {
                this.audioSource = gameObject.GetComponent<AudioSource>();
            }
            else
            {
                gameObject.AddComponent<AudioSource>();
            }
        }
    }

    // sound play in audioSource
    void playAudio()
    {
        this.audioSource.Play();
    }

    public void stop()
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a call
        // arriving after destruction returns here before touching gameObject.
        if (this == null) return;

        if (this.audioSource == null)
        {
            if (gameObject.GetComponent<AudioSource>() == null)
            {
                Debug.LogError("be carefull we lost audio source when want to stop : " + this.currentPlaying);
                this.currentPlaying = "";
                return;
            }
            else
            {
                this.audioSource = gameObject.GetComponent<AudioSource>();
            }
        }
        this.currentPlaying = "";
        this.audioSource.Stop();
        this.audioSource.clip = null;
    }
}
