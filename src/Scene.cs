/*
 * Moves between scenes behind a screen fade using the shared ScreenFadeManager. Start fades in
 * from black over 1.5 seconds. Each public handler fades out to black over 1.5 seconds and loads
 * its scene from the fade's completion callback, and some handlers play sound 8 first. While the
 * active scene is named Select, Escape quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene : MonoBehaviour
{
    private ScreenFadeManager fadeManager;

    // Start is called before the first frame update
    void Start()
    {
        // fadeManager is assigned only here, so the navigation handlers depend on Start having run
        // before they are called.
        fadeManager = ScreenFadeManager.Instance;
        fadeManager.FadeIn(1.5f, Color.black, () => { });
    }

    // Update is called once per frame
    void Update()
    {
        // This scene name check runs every frame, so the Escape-to-quit behaviour only works while
        // the active scene is named exactly "Select".
        if (SceneManager.GetActiveScene().name == "Select")
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }

    public void toSelectEquipScene()
    {
        Sound.main.PlaySound(8);
        // Loading inside the callback lets the fade-out cover the screen before the scene
        // switches.
        fadeManager.FadeOut(1.5f, Color.black, () => { SceneManager.LoadScene("Select"); });
    }

    public void toBataScene()
    {
        Sound.main.PlaySound(8);
        fadeManager.FadeOut(1.5f, Color.black, () => { SceneManager.LoadScene("Stage1"); });
    }

    public void toMainScene()
    {
        fadeManager.FadeOut(1.5f, Color.black, () => { SceneManager.LoadScene("main"); });
    }
    public void toTitleScene()
    {
        fadeManager.FadeOut(1.5f, Color.black, () => { SceneManager.LoadScene("title"); });
    }
    public void toStageSelectScene()
    {
        fadeManager.FadeOut(1.5f, Color.black, () => { SceneManager.LoadScene("stageselect"); });
    }
    public void toDemoScene()
    {
        fadeManager.FadeOut(1.5f, Color.black, () => { SceneManager.LoadScene("demo"); });
    }
    public void toStage1()
    {
        fadeManager.FadeOut(1.5f, Color.black, () => { SceneManager.LoadScene("stage1"); });
    }

    public void toStage2()
    {
        fadeManager.FadeOut(1.5f, Color.black, () => { SceneManager.LoadScene("stage2"); });
    }

    public void toStage3()
    {
        fadeManager.FadeOut(1.5f, Color.black, () => { SceneManager.LoadScene("stage3"); });
    }

    public void toTutorial()
    {
        Sound.main.PlaySound(8);
        fadeManager.FadeOut(1.5f, Color.black, () => { SceneManager.LoadScene("Tutorial"); });
    }
}
