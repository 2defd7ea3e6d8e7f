using UnityEngine;

/// <summary>
/// A second sound player, so that hits and shots can sound over the other effects.
/// </summary>
public class Sound2 : MonoBehaviour {

    public static Sound2 main;
    public AudioClip[] clips;
    AudioSource source;

    public enum SOUND_LABEL
    {
        SE_OPENING = 3
    }

    void Awake () {
        main = this;
        source = GetComponent<AudioSource>();
    }

    public void PlaySound(int i)
    {
        source.PlayOneShot(clips[i]);
    }
}
