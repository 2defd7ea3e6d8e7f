/*
 * Holds scene-wide game state in static fields so other components can reach it without a
 * reference: data tables, UI objects, the player, difficulty ratios, death count and flags. Start
 * fills these statics and picks the ratios, so static helpers such as DisplayEnemyHP, GameOver and
 * DisplayTutorial only work after it has run in the current scene. Update toggles pause, hides the
 * enemy HP slider after three seconds, reads continue or title input during game over, and closes
 * the tutorial panel. Scene changes go through the shared fade manager, with each load inside the
 * fade-out callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Data tables loaded in Start; entityMonster rows are indexed by monster id minus one in
    /// DisplayEnemyHP.
    /// </summary>
    public static Entity_Monster entityMonster = null;
    public static Entity_Monster entityItem;
    public static Entity_Monster entityState;

    public static GameObject EnemyHPSlider;
    public static GameObject TutorialImage;
    public static GameObject PauseImage;
    public static Player player;

    public static Slider slider;
    public static Text enemyText;
    public static Text systemText;
    public static Text tutorialText;
    public static string[] tutorialStr;

    /// <summary>
    /// Set by GameOver and cleared on continue; while true, pause input is ignored and Update reads
    /// continue or title clicks instead.
    /// </summary>
    public static bool gameOverFlg;
    public static bool displayTutorialFlg;
    /// <summary>
    /// Seconds the enemy HP slider has been visible since the last DisplayEnemyHP call; Update
    /// hides the slider once this passes 3.
    /// </summary>
    public static float time;
    /// <summary>
    /// Raised by Plus on every GameOver; GameOver and Update compare it with 1 to 10 when Survival
    /// is set.
    /// </summary>
    public static float count; //死亡回数

    /// <summary>
    /// When true, GameOver shows how many continues remain and Update allows continuing only while
    /// count is 9 or less.
    /// </summary>
    public static bool Survival;  //コンティニュー回数制限
    private bool pauseFlg;

    //敵の難易度
    public static float enemyDifficultRatio;
    /// <summary>
    /// Multipliers chosen from difficult in Start; enemyDifficultRatio scales the HP maximum shown
    /// by DisplayEnemyHP.
    /// </summary>
    public static float zombieDifficultRatio;

    //難易度
   public static Difficult difficult;
    /// <summary>
    /// Read by Start when a scene loads; because difficult is static, a value set in an earlier
    /// scene carries over.
    /// </summary>
    public enum Difficult
    {
        easy,
        normal,
        hard
    }

    /// <summary>
    /// Taken from ScreenFadeManager.Instance in Start and used by every fade-out here; each scene
    /// load runs in the fade's completion callback.
    /// </summary>
    public static ScreenFadeManager fadeManager;

	// Use this for initialization
	void Start () {
        //初期化処理
        Debug.Log(difficult);
        fadeManager = ScreenFadeManager.Instance;
        //フェードイン(1.5秒かけて黒からフェードインし、フェードインが終わったら何もしない)
        fadeManager.FadeIn(1.5f, Color.black, delegate() {  });

        //敵のパラメータ取得
        entityMonster = Resources.Load("Data/Monster") as Entity_Monster;
        entityItem = Resources.Load("Data/Item") as Entity_Monster;
        entityState = Resources.Load("Data/AbnormalState") as Entity_Monster;

        //敵の体力を表示するスライダー
        EnemyHPSlider = GameObject.Find("EnemyHPSlider").gameObject;
        PauseImage = GameObject.Find("PauseText").gameObject;
        slider = EnemyHPSlider.GetComponent<Slider>();
        enemyText = EnemyHPSlider.transform.FindChild("EnemyText").GetComponent<Text>();
        systemText = GameObject.Find("SystemText").gameObject.GetComponent<Text>();

        //PauseImage非表示
        PauseImage.SetActive(false);
        pauseFlg = false;

        //非表示
        EnemyHPSlider.SetActive(false);

        // Example: on hard a monster with 100 base HP gets a slider maximum of 150 and the zombie
        // ratio is 1.25; an unlisted value falls back to normal's 1.0.
        switch (difficult)
        {
            case Difficult.easy:
                enemyDifficultRatio = 0.75f;
                zombieDifficultRatio = 0.75f;
                break;
            case Difficult.normal:
                enemyDifficultRatio = 1.0f;
                zombieDifficultRatio = 1.0f;
                break;
            case Difficult.hard:
                enemyDifficultRatio = 1.5f;
                zombieDifficultRatio = 1.25f;
                // Only the hard case sets Survival; the other cases leave its current value as it
                // is.
                Survival = true;
                break;
            default:
                enemyDifficultRatio = 1.0f;
                zombieDifficultRatio = 1.0f;
                break;
        }

        //チュートリアルテキスト
        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            // The tutorial panel and text are looked up only in the Tutorial scene, so
            // TutorialImage, tutorialText and tutorialStr stay unset elsewhere and DisplayTutorial
            // needs this scene.
            TutorialImage = GameObject.Find("Tutorial").gameObject;
            tutorialText = TutorialImage.transform.FindChild("TutorialText").GetComponent<Text>();
            TutorialImage.SetActive(false);

            // Fourteen messages, indexed 0 to 13 by the argument passed to DisplayTutorial.
            tutorialStr = new string[14];
            tutorialStr[0] = "ようこそDeath Dungeonの世界へ!" + "\n" + "このゲームは一人称視点の3Dダンジョンゲームです。\nまずは移動して前方の緑のタイルまで歩いてみましょう。" + "\n" + "前進:Wキー" + "\n" + "左右移動:A/Dキー" + "\n" + "後進:Sキー" + "\n" + "左クリック:メッセージを閉じる";
            tutorialStr[1] = "次はマウスの操作で自分の視点を変更してみましょう。右を向いてさらに前方にある緑のタイルまで歩いてみましょう。" + "\n" + "視点変更:マウス操作" + "\n" + "左クリック:メッセージを閉じる";
            tutorialStr[2] = "次は左クリックで地面に落ちているカタナを拾ってみましょう。" + "\n" + "アイテムに照準を合わせて左クリックすることでアイテムを拾う事ができます。アイテムを拾ってさらに前方にある緑のタイルまで歩いてみましょう。" + "\n" + "左クリック:アイテムを拾う" + "\n" + "左クリック:メッセージを閉じる";
            tutorialStr[3] = "さらに地面に落ちているハンドガンを拾ってみましょう。" + "\n" + "アイテムは6つまで持つことができます。マウスホイールを操作して装備しているアイテムを変更することができます。ハンドガンを装備してみましょう。"
                                 + "\n" + "アイテム切り替え:マウスホイール操作" + "\n" + "左クリック:メッセージを閉じる";
            tutorialStr[4] = "また、いらないアイテムは右クリックで捨てることもできます。" + "\n" + "捨てることができるアイテムは現在装備しているアイテムだけです。装備しているアイテムを右クリックで捨てたあともう一度拾ってみましょう。"
                                 + "\n" + "右クリック:装備しているアイテムを捨てる" + "\n" + "左クリック:メッセージを閉じる";
            tutorialStr[5] = "次は敵と戦ってみましょう。" + "\n" + "武器を装備している状態で左クリックを押すことで攻撃することができます。" + "\n" + "左クリック:攻撃" + "\n" + "左クリック:メッセージを閉じる";
            tutorialStr[6] = "左クリックを長押しする事で強攻撃をすることができます。" + "\n" + "カタナに持ち替えて強攻撃で敵を倒してみましょう。" + "\n" + "左クリック長押し:強攻撃" + "\n" + "左クリック:メッセージを閉じる";
            tutorialStr[7] = "ハンドガンは弾がなくなると攻撃する事ができなくなります。" + "\n" + "名前の後ろに弾数が表示されているので0になったら捨てるようにしましょう。" + "\n" + "左クリック:メッセージを閉じる";
            tutorialStr[8] = "ドアやレバーなどの操作できるものに照準を合わせた状態で左クリックすると、操作することができます。" + "\n"
                             + "左クリックでドアを開いて先に進みましょう。" + "\n" + "左クリック:ギミックを操作する" + "\n" + "左クリック:メッセージを閉じる";
            tutorialStr[9] = "このゲームは暗い洞窟を探索しながら3ステージ目にある特効薬を探すゲームです。たいまつを装備して暗闇を探索出来るようにしましょう。"
                             + "\n" + "左クリックで壁にかかっているたいまつを拾いましょう。たいまつは拾うと同時に装備されます。" + "\n" + "左クリック:アイテムを拾う" + "\n" + "左クリック:メッセージを閉じる";
            tutorialStr[10] = "戦闘やトラップで減った体力は回復薬を使うことで回復することができます。左下のHPゲージに注意しながら進みましょう。"
                              + "\n" + "左クリックで回復薬を拾い、回復薬をマウスホイールで選択して左クリックで回復しましょう。" + "\n" + "左クリック:メッセージを閉じる";
            tutorialStr[11] = "このゲームでは一定時間経過ごとにHPゲージの下のゾンビ化ゲージが徐々に増えていきます。" + "\n" + "このゲージは一定量たまるとランダムな状態変化を引き起こします。状態変化には様々な効果があるので上手に利用しながらダンジョンを進みましょう。"
                              + "\n" + "左クリック:メッセージを閉じる";
            tutorialStr[12] = "また、ゾンビ化ゲージは100までたまるとゲームオーバーになってしまいます。" + "\n" + "このゲージは血清を使う事で回復することができるので、100にならないように気を配りながら進みましょう。"
                              + "\n" + "左クリック:メッセージを閉じる";
            tutorialStr[13] = "ステージのどこかにある階段を探して3ステージ目にある特効薬を見つけるとゲームクリアです" + "\n" + "ダンジョンを探索しながら特効薬を探し出しましょう!!" + "\n" + "左クリック:メッセージを閉じる";
        }
    }
	
	// Update is called once per frame
	void Update () {
        //Escape/Pキーでポーズ
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P))
        {
            if (gameOverFlg == false)
            {
                if (pauseFlg == false)
                {
                    // With timeScale 0, Time.deltaTime stops, which also freezes the enemy HP
                    // timer below; the cursor is shown and unlocked so the pointer can be used on
                    // the pause screen.
                    Time.timeScale = 0;
                    PauseImage.SetActive(true);
                    pauseFlg = true;
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                }
                else
                {
                    // Unpausing restores normal time and hides and locks the cursor again, the
                    // same steps PauseRelease takes.
                    Time.timeScale = 1;
                    PauseImage.SetActive(false);
                    pauseFlg = false;
                    Cursor.visible = false;
                    Cursor.lockState = CursorLockMode.Locked;
                }
            }
        }
        //敵のHP表示
        if (EnemyHPSlider.activeSelf == true)
        {
            // Example: after DisplayEnemyHP resets time to 0, about 3 seconds of unpaused frames
            // with no further hit pass before the slider hides.
            time += Time.deltaTime;
            if (time > 3.0f)
            {
                EnemyHPSlider.SetActive(false);
                time = 0;
            }
        }
        //ゲームオーバー
        if (gameOverFlg == true)
        {
            // Without the limit, continuing is always allowed; with it, count 9 (the ninth death)
            // still allows it and count 10 does not.
            if (Survival == false || (Survival == true && count <= 9))
            {
                //左クリックでコンティニュー
            if (Input.GetButtonDown("Fire1"))
                {
                    // Clearing gameOverFlg stops this block on the next frame; the game-over
                    // message is emptied as well.
                    player.Continue();
                    gameOverFlg = false;
                    systemText.text = string.Empty;
                }
            }
            //右クリックでタイトルに戻る
            if (Input.GetButtonDown("Fire2"))
            {
                // The title scene loads only when the 1.5-second fade-out completes; the flag and
                // cursor are reset in the same callback.
                fadeManager.FadeOut(1.5f, Color.black, delegate ()
                {
                    SceneManager.LoadScene("Title");
                    gameOverFlg = false;
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                });
            }
        }
        //チュートリアルテキスト表示
        if (displayTutorialFlg == true && Input.GetButtonDown("Fire1"))
        {
            // Closing the tutorial resumes time, which DisplayTutorial had stopped.
            displayTutorialFlg = false;
            TutorialImage.SetActive(false);
            tutorialText.text = string.Empty;
            Time.timeScale = 1;
        }
    }

    //死亡回数をプラス
   public static void Plus()
    {
        count++;
    }
    //敵の体力を表示
    public static void DisplayEnemyHP(int id, int life)
    {
        // Resetting time restarts the three-second hide timer in Update on every call.
        time = 0;
        if (EnemyHPSlider.activeSelf == false)
        {
            EnemyHPSlider.SetActive(true);
        }
        // id is one-based: id 1 reads param[0].
        enemyText.text = entityMonster.param[id - 1].name;
        // The maximum is base HP times enemyDifficultRatio; e.g. base 80 on easy gives 60, so a
        // life of 30 shows half full.
        slider.maxValue = entityMonster.param[id-1].hp * enemyDifficultRatio;
        slider.value = life;
    }
    //シーン移動
    public static void MoveScene()
    {
        //ステージ1は2に移動
        if (SceneManager.GetActiveScene().name == "Stage1")
        {
            // Scene order is Stage1 to Stage2 to Stage3, and Tutorial returns to Select with the
            // cursor freed; any other scene name does nothing.
            fadeManager.FadeOut(1.5f, Color.black, delegate () { SceneManager.LoadScene("Stage2"); });
        }
        else if (SceneManager.GetActiveScene().name == "Stage2")
        {
            fadeManager.FadeOut(1.5f, Color.black, delegate () { SceneManager.LoadScene("Stage3"); });
        }
        else if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            fadeManager.FadeOut(1.5f, Color.black, delegate ()
            {
                SceneManager.LoadScene("Select");
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            });
        }
    }

    //プレイヤー設定
    public static void SetPlayer(Player p)
    {
        player = p;
    }

    //ゲームクリア
    public static void GameClear()
    {
        // A slower five-second fade than the other transitions, then the title scene with the
        // cursor freed.
        fadeManager.FadeOut(5.0f, Color.black, delegate () {
            SceneManager.LoadScene("Title");
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        });
    }

    public static void GameClearText()
    {
        Sound.main.PlaySound((int)Sound.SOUND_LABEL.BGM_MAOUDAMASHII_FANTASY06_FANTASYRPG11_LOOP2);
        systemText.text = "ゲームクリア!!";
    }


    //ゲームオーバー
    public static void GameOver()
    {
        // The flag is set before counting, and Plus raises count, so the first death yields count
        // 1.
        gameOverFlg = true;
        Plus();
        // At most one of these checks matches: with Survival, count 1 to 9 shows 10 minus count
        // continues left and count 10 shows only the title option; without Survival the plain
        // continue message is shown.
        if (Survival == true && count == 10)
        {
            systemText.text = "ゲームオーバー" + "\n" + "右クリック:タイトルへ戻る";
        }
        if (Survival == true && count == 1)
        {
            systemText.text = "ゲームオーバー" + "\n" + "左クリック:コンティニュー(残り9回)" + "\n" + "右クリック:タイトルへ戻る";
        }
        if (Survival == true && count == 2)
        {
            systemText.text = "ゲームオーバー" + "\n" + "左クリック:コンティニュー(残り8回)" + "\n" + "右クリック:タイトルへ戻る";
        }
        if (Survival == true && count == 3)
        {
            systemText.text = "ゲームオーバー" + "\n" + "左クリック:コンティニュー(残り7回)" + "\n" + "右クリック:タイトルへ戻る";
        }
        if (Survival == true && count == 4)
        {
            systemText.text = "ゲームオーバー" + "\n" + "左クリック:コンティニュー(残り6回)" + "\n" + "右クリック:タイトルへ戻る";
        }
        if (Survival == true && count == 5)
        {
            systemText.text = "ゲームオーバー" + "\n" + "左クリック:コンティニュー(残り5回)" + "\n" + "右クリック:タイトルへ戻る";
        }
        if (Survival == true && count == 6)
        {
            systemText.text = "ゲームオーバー" + "\n" + "左クリック:コンティニュー(残り4回)" + "\n" + "右クリック:タイトルへ戻る";
        }
        if (Survival == true && count == 7)
        {
            systemText.text = "ゲームオーバー" + "\n" + "左クリック:コンティニュー(残り3回)" + "\n" + "右クリック:タイトルへ戻る";
        }
        if (Survival == true && count == 8)
        {
            systemText.text = "ゲームオーバー" + "\n" + "左クリック:コンティニュー(残り2回)" + "\n" + "右クリック:タイトルへ戻る";
        }
        if (Survival == true && count == 9)
        {
            systemText.text = "ゲームオーバー" + "\n" + "左クリック:コンティニュー(残り1回)" + "\n" + "右クリック:タイトルへ戻る";
        }
        if (Survival == false)
        {
            systemText.text = "ゲームオーバー" + "\n" + "左クリック:コンティニュー" + "\n" + "右クリック:タイトルへ戻る";
        }
        Sound.main.PlaySound((int)Sound.SOUND_LABEL.BGM_MAOUDAMASHII_FANTASY02_JU_LOOP);
    }

    //チュートリアルテキスト表示
    public static void DisplayTutorial(int i)
    {
        // Stops time while the message is shown; Update restores it on the next Fire1 press. i
        // must lie in 0 to 13.
        displayTutorialFlg = true;
        Time.timeScale = 0;
        TutorialImage.SetActive(true);
        tutorialText.text = tutorialStr[i];
    }

    //タイトルへ戻る
    public void toTitleScene()
    {
        // Restores time and hides the pause panel before fading out; unlike PauseRelease it leaves
        // the cursor state unchanged.
        Time.timeScale = 1;
        PauseImage.SetActive(false);
        pauseFlg = false;
        fadeManager.FadeOut(1.5f, Color.black, delegate () { SceneManager.LoadScene("title"); });
    }

    //ポーズ解除
    public void PauseRelease()
    {
        Time.timeScale = 1;
        PauseImage.SetActive(false);
        pauseFlg = false;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }
}
