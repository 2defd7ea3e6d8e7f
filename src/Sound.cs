using UnityEngine;

/// <summary>
/// Plays the scene's sounds by number on this object's AudioSource; main is the one in the scene.
/// </summary>
public class Sound : MonoBehaviour {

    public static Sound main;
    public AudioClip[] clips;
    AudioSource source;

    public enum SOUND_LABEL
    {
        BGM_MAOUDAMASHII_FANTASY02_JU_LOOP = 1,
        BGM_MAOUDAMASHII_FANTASY06_FANTASYRPG11_LOOP2,
        SE_DOOR,
        SE_ITEM,
        SE_LEVER,
        SE_STAGECHANGE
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
