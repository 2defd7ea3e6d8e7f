/*
 * Drives the first-person player's combat and survival state: each frame it raises the zombie
 * gauge, grants special abilities at gauge thresholds, turns mouse input into gun shots, item use
 * or melee swings, and runs the game-over fade. Start must run first, since it caches the sliders,
 * animator and sibling components every other method uses and seeds RandomState.life from the HP
 * slider. RandomState is static and shared with SpecialAbility, which changes life, power, attack
 * speed and zombieRatio while this class reads them. Damage, healing and Continue keep
 * RandomState.life, the HP slider and HPText in step; a game over reaches GameManager only after a
 * 3-second Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public class Player: MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared with SpecialAbility and outlives a single Player; Start reseeds only
    /// life and zombieRatio, while power and attackSpeed keep whatever they held.
    /// </summary>
    public static class RandomState
    {
        public static int power=0;//ステータスの攻撃力
        public static int attackSpeed=0;//敵の攻撃スピード
        public static float zombieRatio=0;//ゾンビアップダウン率
        public static int life=0;//ライフ(HPの回復はこっちの変数から取る)
    }

    PlayerItemBox playerItemBox;//アイテムボックスScriptの格納用
    GetItem getItem;//GetItemScriptの格納用
    Shot shot;//Shot ScriptShot
    SpecialAbility specialAbility;//SpecialAbility Scriptの格納用

    /// <summary>
    /// Public so SpecialAbility can change its value and maxValue directly; hidden in the Inspector
    /// because Start looks it up by name anyway.
    /// </summary>
    [HideInInspector]
    public Slider HP_Slider;//HPスライダーのゲームオブジェクトの格納用
    public Text HPText;//HPテキストのゲームオブジェクトの格納用
    private Slider ZOMBIE_Slider;//ゾンビスライダーのゲームオブジェクトの格納用
    private Text ZOMBIEText;//ゾンビテキストのゲームオブジェクトの格納用
    private Image gameOverEffect;//GameOVer時のエフェクトの格納用
    private Animator animator;//アニメーションのゲームオブジェクトの格納用
    private AnimatorStateInfo animStateInfo;//アニメーションInfo(アニメーションステートを得る)の格納用
    private string animatorParameterName;//使用するアニメーションパラメーターの格納用

    private bool animFlg;//アニメーションフラグ
    private bool specialAbilityFlg;//特殊能力フラグ
    private bool zombieRatioUpFlg;//ゾンビアップダウン率フラグ
    private bool gameClearFlg;//ゲームクリアフラグ
    private bool gameOverFlg;//ゲームオーバーフラグ
    private bool continueFlg;//コンティニューフラグ
    /// <summary>
    /// Static, so other scripts can read it without a Player reference; Start clears it and
    /// Continue sets it.
    /// </summary>
    public static bool invincibly = false;//無敵フラグ

    //コンティニュー時に復活する場所を分けるためのフラグ
    private bool zombieDeathFlg;

    private int i;//攻撃アニメーションランダム用の変数(引っ掻き傷攻撃用)
    /// <summary>
    /// Holds the previous light-swing number so the next swing can be forced to differ.
    /// </summary>
    private int rand;//攻撃アニメーションランダム用の変数(引っ掻き傷攻撃用)
    private float time;//武器を構えた時のカウント用(武器攻撃用)
    /// <summary>
    /// Temporary multiplier on gauge speed: 1 normally, 10 for three seconds after OnZombieRatioUp.
    /// </summary>
    private float zombieRatioUp;//ゾンビアップダウン率変数
    private float zombieRatioUptime;//ゾンビアップダウン率を戻す用の時間カウントの格納用
    /// <summary>
    /// Float gauge that accumulates fractional growth; the slider and text show only its integer
    /// part.
    /// </summary>
    private float zombieSliderValue;//ゾンビスライダーのvalue用の変数
    private float alpha;//GameOver・Clear時のフェードイン・アウトの変数
    /// <summary>
    /// Size of the weapon collider saved before a light swing widens it, put back when the swing
    /// ends.
    /// </summary>
    private Vector3 weaponCollider;//武器のコライダーサイズの格納用
    /// <summary>
    /// The player's box collider, enabled only while a melee swing is active.
    /// </summary>
    private Collider col;//自プレイヤーのボックスコライダーの格納用


    /// <summary>
    /// Lookups are by exact object name (HP_Slider, ZOMBIE_Slider, GameOverEffect,
    /// FirstPersonCharacter/RightArm), so those objects must exist in the scene when the player
    /// spawns.
    /// </summary>
    void Start()
    {
        //無敵フラグ早期初期化
        invincibly = false;
        //プレイヤーアイテム・PlayerのScriptコンポーネント取得
        playerItemBox = gameObject.GetComponent<PlayerItemBox>();
        getItem = gameObject.transform.FindChild("FirstPersonCharacter").GetComponent<GetItem>();
        Debug.Log(getItem);
        shot = gameObject.GetComponent<Shot>();
        specialAbility = gameObject.GetComponent<SpecialAbility>();
        //HPスライダーやゾンビスライダー、各子ゲームオブジェクトのコンポーネント取得
        this.HP_Slider = GameObject.Find("HP_Slider").GetComponent<Slider>();
        HPText = HP_Slider.transform.FindChild("HPText").GetComponent<Text>();
        //HPにスライダーの値を代入
        HPText.text = ((int)HP_Slider.value).ToString();

        ZOMBIE_Slider = GameObject.Find("ZOMBIE_Slider").GetComponent<Slider>();
        ZOMBIEText = ZOMBIE_Slider.transform.FindChild("ZOMBIEText").GetComponent<Text>();

        gameOverEffect = GameObject.Find("GameOverEffect").GetComponent<Image>();
        animator = gameObject.transform.FindChild("FirstPersonCharacter").transform.FindChild("RightArm").GetComponent<Animator>();

        //ステータスの変数などの初期化
        RandomState.life =(int)HP_Slider.value;
        // A zombieRatio of 1 is neutral: it multiplies the gauge growth rate in Update.
        RandomState.zombieRatio = 1;
        zombieRatioUp = 1;

        //カーソルを指定　ゲーム中カーソルが見えない
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        //GameManagerに自身のPlayerスクリプトを送る
        GameManager.SetPlayer(gameObject.GetComponent<Player>());

        //コライダーコンポーネント取得と無効
        col = gameObject.GetComponent<BoxCollider>();
        // Kept off until a swing starts, so the body collider acts only during attacks.
        col.enabled = false;
    }

    /// <summary>
    /// Order matters: gauge and ability checks, then the three Fire1 phases, then the animator
    /// state refresh and swing cleanup. Any early return in the input blocks skips that refresh and
    /// cleanup for the frame.
    /// </summary>
    void Update()
    {
        //ゲームフラグがGameOverだとUpdate内の処理は実行されない
        if (!gameOverFlg)
        {
            //ゲームフラグがClearだとUpdate内の処理は実行されない
            if (!gameClearFlg)
            {
                //ゾンビの値
                if (zombieSliderValue < 100) 
                {
                    //スライダーの値を増加
                    zombieSliderValue += Time.deltaTime / 4 * RandomState.zombieRatio * GameManager.zombieDifficultRatio * zombieRatioUp;
                    // With all three multipliers at 1 the gauge grows 0.25 per second, filling 0
                    // to 100 in 400 seconds; under OnZombieRatioUp's factor of 10 it grows 2.5 per
                    // second.
                    ZOMBIE_Slider.value = (int)zombieSliderValue;
                    ZOMBIEText.text = ((int)zombieSliderValue).ToString();
                }
                else
                {
                    //スライダーが100になるとゲームオーバー
                    Invoke("GameOver",3.0f);
                    // Set at once so this branch runs only once; the next frame goes to the fade
                    // branch while GameOver waits 3 seconds.
                    gameOverFlg = true;
                    // Marks a gauge death so Continue resets the gauge and abilities instead of
                    // HP.
                    zombieDeathFlg = true;
                    //プレイヤーの動きを止める
                    gameObject.GetComponent<FirstPersonController>().enabled = false;
                }

                //スライダーが25ごとになると
                if (ZOMBIE_Slider.value % 25 == 0 && ZOMBIE_Slider.value>1 && ZOMBIE_Slider.value < 100 && specialAbilityFlg == false)
                {
                    //サウンドを鳴らし、ゾンビ超能力のスクリプトの関数を呼び出す
                    Sound.main.PlaySound(15);
                    // Fires at slider values 25, 50 and 75; RandomGetAbility sets
                    // specialAbilityFlg through ChangeSpecialAbilityFlg, so one threshold grants
                    // only once even though the value stays there for many frames.
                    specialAbility.RandomGetAbility(); 

                }
                // Clears the latch at 26, 52 or 78, one step past each threshold, re-arming the
                // next; e.g. after the grant at 50 the latch clears at 52, ready for 75.
                if (ZOMBIE_Slider.value %26 == 0 && specialAbilityFlg == true)
                {
                    specialAbilityFlg = false;
                }
            }
        }
        else
        {
            //ゲームオーバー・クリア時
            //コンティニューフラグがfalseでゲームオーバーエフェクトのアルファ値が1以下の時か？
            if (continueFlg == false && alpha <=1 )
            {
                //アルファ値を徐々に増やす
                alpha += Time.deltaTime;
                //ゲームオーバーエフェクトのカラーを変える
                gameOverEffect.color = new Color(255, 0, 0, alpha);
            }
            else
            {
                //アルファ値を徐々に減らす
                alpha -= Time.deltaTime;
                //ゲームオーバーエフェクトのカラーを変える
                gameOverEffect.color = new Color(255, 0, 0, alpha);

                // While continueFlg is false, alpha only dips here after passing 1, so the red
                // overlay hovers near full; once Continue sets continueFlg it fades to 0 and both
                // flags clear, letting Update resume normal play.
                if (alpha <= 0)
                {
                    continueFlg = false;
                    gameOverFlg = false;
                }
            }
        }

        // Runs every frame, even during game over, timing the 3-second boost set by
        // OnZombieRatioUp.
        if(zombieRatioUpFlg == true)
        {
            zombieRatioUptime += Time.deltaTime;
            if (zombieRatioUptime > 3.0f)
            {
                zombieRatioUpFlg = false;
                zombieRatioUp = 1.0f;
                zombieRatioUptime = 0.0f;
            }
        }
        //マウス左クリックすると
        if (Input.GetButtonDown("Fire1") && getItem.isTouchFlg() ==false)
        {
            // Each new press restarts the hold timer used for the heavy swing.
            time = 0.0f; 
            if (playerItemBox.IsSelectTorch() )
            {
                playerItemBox.ThrowTorch();
                // Throwing a torch consumes the click and ends Update for this frame.
                return;
            }

            if (playerItemBox.GetEquipWeapon() == null)
            {
                return;
            }
            // A shot needs a Gun-tagged first child, the arm state past normalizedTime 1.25, no
            // active swing and at least one bullet left.
            if (playerItemBox.GetEquipWeapon().transform.GetChild(0).tag == "Gun" && animStateInfo.normalizedTime >1.25f && animFlg == false  && playerItemBox.GetItemStatus().GetRemainingBullets()>0)
            {
                playerItemBox.GetItemStatus().DecrementRemainingBullets(playerItemBox.GetShortcutNum());
                shot.Shoot(playerItemBox.GetEquipWeapon().GetComponent<ItemStatus>().GetDamage());
                animator.SetBool("Shot1", true);
                animatorParameterName = "Shot1";
                animFlg = true;
            }
            // Cure items are used on click; Recover also deletes the equipped item.
            if (playerItemBox.GetWeaponTag() == "Cure")
            {
                Recover();
            }
        }
        //ざっくりが無効だと以下の処理を行わない
        if (Input.GetButton("Fire1") && getItem.isTouchFlg() == false)
        {
            // Accumulates while Fire1 is held; after more than 0.3 seconds a melee weapon starts
            // the heavy swing AttackL1.
            time += Time.deltaTime;
            if (playerItemBox.GetEquipWeapon() == null)
            {
                return;
            }
            //武器とざっくりなら以下の処理
            if (playerItemBox.GetWeaponTag() == "Weapon" && playerItemBox.GetEquipWeapon().transform.GetChild(0).tag != "Gun"&& animFlg == false)
            {
                //移動ステータスだったら（移動ステータスは1.25となる）
                if (animStateInfo.normalizedTime > 1.25f)
                {
                    if (time > 0.3f)
                    {
                        //独自の攻撃振りをアニメーションで行う
                        animatorParameterName = "AttackL1";
                        // Setting animFlg here makes the release check below skip the light swing
                        // for this hold.
                        animFlg = true;
                        animator.SetBool(animatorParameterName, true);
                        //プレイヤーの持っている武器のコライダーを有効に
                        playerItemBox.ChangeCollider(true);
                        // Heavy-attack state on the item box stays on until the swing cleanup
                        // below clears it.
                        playerItemBox.ChangeHeavyAttackFlg(true);
                        //プレイヤーのコライダーの有効化
                        col.enabled = true;
                    }
                }
                else{
                    // While the arm is still mid-clip the timer stays at 0, so the 0.3 seconds
                    // count only from when the arm settles.
                    time = 0.0f;
                }
            }
        }

        //マウス左クリック離すと
        if (Input.GetButtonUp("Fire1") && getItem.isTouchFlg() == false)
        {
            if (playerItemBox.GetEquipWeapon() == null)
            {
                return;
            }
            //武器とざっくりなら以下の処理
            if (playerItemBox.GetWeaponTag() == "Weapon" && playerItemBox.GetEquipWeapon().transform.GetChild(0).tag!="Gun" && animFlg ==false && animStateInfo.normalizedTime > 1.25f)
            {
                //アニメーションの種類をランダムで変える
                while (true)
                {
                    // Integer RandomRange excludes the upper bound, so i is 1 to 5; the loop
                    // redraws until i differs from the last swing, e.g. after AttackS3 the next is
                    // AttackS1, 2, 4 or 5.
                    i = Random.RandomRange(1, 6);
                    if (i != rand)
                    {
                        break;
                    }
                }
                rand = i;
                string num = i.ToString();

                //引っ掻き傷攻撃を行う
                animatorParameterName = "AttackS" + num;
                animFlg = true;
                animator.SetBool(animatorParameterName, true);
                
                //武器のコライダーを有効に
                playerItemBox.ChangeCollider(true) ;

                //武器のコライダーのサイズを格納しておく
                Vector3 collider = playerItemBox.GetEquipWeapon().transform.GetChild(0).GetComponent<BoxCollider>().size;
                // The original size is saved before widening so the end-of-swing cleanup can
                // restore it.
                weaponCollider = collider;
                // Only x grows: a width of 0.2 becomes 0.7 for the light swing.
                collider.x *= 3.5f;
                playerItemBox.GetEquipWeapon().transform.GetChild(0).GetComponent<BoxCollider>().size = collider;

                //プレイヤーのコライダーの有効化
                col.enabled = true;
            }
        }
        // Refreshed after input handling, so the input checks above read last frame's state.
        animStateInfo = animator.GetCurrentAnimatorStateInfo(0);
        //アニメーションの終盤にアニメーションの動作をfalseに
        if (animStateInfo.normalizedTime > 0.75f && animFlg==true && animStateInfo.nameHash!=Animator.StringToHash("Base Layer.Wait"))
        {
            // Cleanup runs once the clip is three quarters done and the arm is not in Base
            // Layer.Wait: it turns off the clip bool, the heavy flag and both colliders.
            playerItemBox.ChangeHeavyAttackFlg(false);
            animator.SetBool(animatorParameterName, false);
            animFlg = false;
            //武器のコライダーのサイズを戻す
            // Only a light swing widened the collider and saved its size.
            if (animatorParameterName.StartsWith("AttackS"))
            {
                playerItemBox.GetEquipWeapon().transform.GetChild(0).GetComponent<BoxCollider>().size = weaponCollider;
            }
            //武器のコライダーを無効に
            playerItemBox.ChangeCollider(false);

            //プレイヤーのコライダーの無効化
            col.enabled = false;
        }
    }

    /// <summary>
    /// Uses the equipped item: an HP heal takes priority, and a zombie heal applies only when the
    /// item has no HP heal. The item is deleted either way.
    /// </summary>
    void Recover()
    {
        bool healFlg = false;
        Sound.main.PlaySound(7);
        if (playerItemBox.GetItemStatus().GetHeal() > 0)
        {
            RandomState.life += playerItemBox.GetItemStatus().GetHeal();

            // Caps life at the slider maximum; e.g. life 90 plus heal 30 with maximum 100 stores
            // 100.
            if (RandomState.life > HP_Slider.maxValue)
            {
                RandomState.life = (int)HP_Slider.maxValue;
            }

            HPText.text = RandomState.life.ToString();
            // The slider gets the full heal, relying on Slider clamping its value to maxValue.
            ChangeHPSlider(playerItemBox.GetItemStatus().GetHeal());
            healFlg = true;
        }
        if(playerItemBox.GetItemStatus().GetZombieHeal() > 0 && healFlg == false)
        {
            // Gauge value before healing, used to detect which thresholds the heal drops below.
            int change =(int)ZOMBIE_Slider.value;
            
            zombieSliderValue -= playerItemBox.GetItemStatus().GetZombieHeal();
            // The float gauge and the slider are clamped at 0 separately: the float here, the
            // slider in ChangeZombieSlider.
            if(zombieSliderValue < 0)
            {
                zombieSliderValue = 0;
            }

            Debug.Log(zombieSliderValue);
            ChangeZombieSlider(-playerItemBox.GetItemStatus().GetZombieHeal());

            // Each threshold crossed downward undoes the ability granted there, slot 3 for 75, 2
            // for 50, 1 for 25; e.g. from 80 a heal of 40 lands at 40 and undoes slots 3 and 2.
            if (change >= 75 && 75 > ZOMBIE_Slider.value)
            {
                Sound.main.PlaySound(16);
                specialAbility.RestoreState(3);
                // RestoreState reads the slot's ID, so it must run before InitRandomID clears it.
                specialAbility.InitRandomID(3);
            }
            if (change >= 50 && 50 > ZOMBIE_Slider.value)
            {
                Sound.main.PlaySound(16);
                specialAbility.RestoreState(2);
                specialAbility.InitRandomID(2);
            }
            if (change >= 25 && 25 > ZOMBIE_Slider.value)
            {
                Sound.main.PlaySound(16);
                specialAbility.RestoreState(1);
                specialAbility.InitRandomID(1);
            }
        }
        playerItemBox.DeleteEquipWeapon();
    }

    /// <summary>
    /// At 0 or below, life and slider are pinned to 0, GameOver is scheduled in 3 seconds, and
    /// movement and the Damage component are disabled; otherwise only the slider moves by -damage.
    /// </summary>
    public void OnDamage(int damage)
    {
        //ダメージ音を鳴らす
        Sound2.main.PlaySound(2);
        RandomState.life -= damage;

        //ライフが0になったかの判定
        if (RandomState.life <= 0)
        {
            //LIFEが0だとHPスライダーもいらないので0に

            RandomState.life = 0;
            HP_Slider.value = 0;

            //3.0秒後にGameOverを実行する
            Invoke("GameOver",3.0f);
            gameOverFlg =true;

            //プレイヤーの動きを止める
            gameObject.GetComponent<FirstPersonController>().enabled = false;

            gameObject.GetComponent<Damage>().enabled = false;
        }
        else
        {
            //ライフが0で水なかったので通常のダメージ受けた時の処理を行う
            ChangeHPSlider(-damage);
        }

        //テキストの中身を書き換える
        HPText.text = RandomState.life.ToString();
    }
    /// <summary>
    /// Boosts gauge speed tenfold; Update resets it to 1 after 3 seconds, and a repeat call
    /// restarts those 3 seconds.
    /// </summary>
    public void OnZombieRatioUp()
    {
        zombieRatioUpFlg = true;
        zombieRatioUp = 10.0f;
        zombieRatioUptime = 0.0f;
    }

    //プラスかマイナスか+をつける
    public void ChangeHPSlider(int i)
    {
        // Callers pass signed deltas; Slider clamps the result to its range.
        HP_Slider.value += i;
    }

    public void ChangeZombieSlider(int i)
    {
        ZOMBIE_Slider.value += i;
        if(ZOMBIE_Slider.value < 0)
        {
            ZOMBIE_Slider.value = 0;
        }
    }
    /// <summary>
    /// Returns false only when no swing or shot is active and the arm state has run past
    /// normalizedTime 1.25; otherwise true.
    /// </summary>
    public bool isAnimation()
    {
        if (animFlg == false  && animStateInfo.normalizedTime > 1.25f )
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Latch that stops Update from granting another ability at the same gauge threshold.
    /// </summary>
    public void ChangeSpecialAbilityFlg(bool flg)
    {
        specialAbilityFlg = flg;
    }
    public Animator GetAnimator()
    {
        return animator;
    }

    /// <summary>
    /// Revives after either kind of game over. A damage death refills life and the HP slider; a
    /// gauge death zeroes the gauge and undoes all three ability slots. Both re-enable movement and
    /// Damage, set continueFlg so Update fades the overlay out, and set invincibly.
    /// </summary>
    public void Continue()
    {
        //通常の攻撃によるゲームオーバーならここを通る
        if (zombieDeathFlg == false)
        {
            //ステータスのライフと残りHPを戻す
            RandomState.life = 100;
            // Life is set to 100 whatever maxValue is; adding maxValue to the slider below fills
            // it, because Slider clamps at its maximum.
            HPText.text = RandomState.life.ToString();

            //スライダーの値を元に戻す
            ChangeHPSlider((int)HP_Slider.maxValue);
        }
        else
        {
            //ゾンビながったらここを通る
            //ゾンビの値を戻す
            zombieSliderValue = 0;
            ZOMBIE_Slider.value = (int)zombieSliderValue;
            ZOMBIEText.text = ((int)zombieSliderValue).ToString();

            //ゾンビの能力前の状態に戻す
            specialAbility.RestoreState(3);
            // Each slot is restored before it is cleared, since RestoreState reads the stored ID;
            // an empty slot only hides its UI.
            specialAbility.InitRandomID(3);
            specialAbility.RestoreState(2);
            specialAbility.InitRandomID(2);
            specialAbility.RestoreState(1);
            specialAbility.InitRandomID(1);
            
            zombieDeathFlg = false;
        }

        //プレイヤースクリプトとダメージ受けた時の処理の有効化
        gameObject.GetComponent<FirstPersonController>().enabled = true;
        gameObject.GetComponent<Damage>().enabled = true;
        continueFlg = true;
        invincibly = true;

        //回復サウンド
        Sound.main.PlaySound(7);
    }

    /// <summary>
    /// While true, Update skips gauge growth and ability grants but still handles input.
    /// </summary>
    public void ChangeGameClearFlg(bool flg)
    {
        gameClearFlg = flg;
        Debug.Log(gameClearFlg);
    }

    //ゲームオーバ関数
    void GameOver()
    {
        // Reached only through Invoke("GameOver", 3.0f), which finds it by name, so the method
        // name must match that string.
        GameManager.GameOver();
    }
    public bool isAttack()
    {
        return animFlg;
    }

    /// <summary>
    /// Repeats Start's lookup of the RightArm Animator.
    /// </summary>
    public void SetAnimator()
    {
        animator = gameObject.transform.FindChild("FirstPersonCharacter").transform.FindChild("RightArm").GetComponent<Animator>();
    }
    /// <summary>
    /// True while either game over or game clear is in effect.
    /// </summary>
    public bool isGameOverClearFlg()
    {
        if (gameOverFlg != true && gameClearFlg != true)
        {
            return false;
        }
        return true;
    }
}
