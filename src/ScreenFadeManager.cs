/*
 * Fades a full-screen Image between clear and a colour over a set time, then runs a callback once.
 * Instance creates the single object on first access and keeps it across scene loads. Awake adds a
 * transparent Image, FadeIn and FadeOut set the start and end alpha, and Update lerps the alpha
 * each frame until the time is up.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a full-screen colour into or out of view; made on first use and kept across scenes.
/// </summary>
public class ScreenFadeManager : MonoBehaviour {

    static ScreenFadeManager instance;
    Image image;
    Color color;
    float from;
    float to;
    float time;
    float fadeTime;
    System.Action action;

    public static ScreenFadeManager Instance
    {
        get
        {
            // The object is created on first access only.
            if (instance == null)
            {
                GameObject fade = new GameObject("ScreenFade");
                DontDestroyOnLoad(fade);
                instance = fade.AddComponent<ScreenFadeManager>();
            }
            return instance;
        }
    }

    void Awake () {
        image = gameObject.AddComponent<Image>();
        image.color = new Color(0, 0, 0, 0);
    }

    //色が消えていく
    public void FadeIn(float time, Color color, System.Action action)
    {
        Fade(1, 0, time, color, action);
    }

    //色で覆っていく
    public void FadeOut(float time, Color color, System.Action action)
    {
        Fade(0, 1, time, color, action);
    }

    void Fade(float from, float to, float time, Color color, System.Action action)
    {
        this.from = from;
        this.to = to;
        this.color = color;
        this.fadeTime = time;
        this.time = 0;
        this.action = action;
        image.color = new Color(color.r, color.g, color.b, from);
    }

    void Update () {
        // A null action means no fade is running.
        if (action == null)
        {
            return;
        }
        time += Time.deltaTime;
        image.color = new Color(color.r, color.g, color.b, Mathf.Lerp(from, to, time / fadeTime));
        if (time >= fadeTime)
        {
            // The action is cleared before it runs, so a callback that starts a new fade keeps its
            // own.
            System.Action done = action;
            action = null;
            done();
        }
    }
}
