/*
 * Grants and undoes the random abilities the zombie gauge hands out. Player calls RandomGetAbility
 * at each gauge threshold; it draws an unused ability ID, applies its effect to
 * Player.RandomState, the HP slider, lighting or item materials, and records it in the first empty
 * randomID slot with matching UI. RestoreState(num) undoes the ability in slot num and hides its
 * UI but keeps the ID, so callers follow it with InitRandomID(num). Update plays the flash both
 * calls start and ramps the ambient sky color for night vision.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialAbility : MonoBehaviour
{
    Player player;
    PlayerItemBox playerItemBox;

    private Image zombieEffect;//ゾンビから超能力を受けた時のエフェクト
    private Image blindEffect;//ゾンビから超能力を受けた時のエフェクト
	/// <summary>
	/// Materials whose emission ItemEmission turns on and off.
	/// </summary>
	public Material[] itemMaterials;

    /// <summary>
    /// Three slots, one per gauge threshold; 0 marks an empty slot.
    /// </summary>
    private int[] randomID;//ゾンビスライダーの値に従い更新される能力のIDを保存する配列
    private int id;//乱数の結果のID

    private bool restoreFlg = false;
    private bool zombieFlg;//ゾンビの超能力を受けたかの判定
    private bool fadeFlg;//ゾンビエフェクトのフェードフラグ
    /// <summary>
    /// Night vision active: Update ramps the sky color up.
    /// </summary>
    private bool nightvisionFlg;
    /// <summary>
    /// Night vision just ended: Update ramps the sky color back down.
    /// </summary>
    private bool nightvisionFadeFlg;

    private float alpha;//ゾンビエフェクトのアルファ値を格納する
    /// <summary>
    /// Current red level of the ambient sky during the night-vision ramp.
    /// </summary>
    private float nightvisionColor;
    //UI変数
    private GameObject[] UIStateObject;//自身についている特殊能力のUI画像のゲームオブジェクトの格納用
    public Sprite[] UISprite;//アプリケーションデータフォルダから読み込むUI画像の格納用
    private Image[] image;//UI画像コンポーネントの取得用の格納用
    private Text[] spriteText;//spriteTextコンポーネントの取得用の格納用

    /// <summary>
    /// Scene lighting captured at Start so night vision can be undone.
    /// </summary>
    private float ambientIntensity;
    private Color ambientColor;

    /// <summary>
    /// Needs UI objects named State1 to State3, each with a Text as its first child; those texts
    /// start hidden.
    /// </summary>
    void Start()
    {
        //スクリプトのコンポーネント取得
        player = gameObject.GetComponent<Player>();
        playerItemBox = gameObject.GetComponent<PlayerItemBox>();
        //ゾンビエフェクトのゲームオブジェクトのコンポーネント取得
        zombieEffect = GameObject.Find("ZombieEffect").GetComponent<Image>();
        blindEffect = GameObject.Find("BlindEffect").GetComponent<Image>();
        //特殊能力のUI画像の設定
        randomID = new int[3];
        UIStateObject = new GameObject[3];
        image = new Image[3];
        spriteText = new Text[3];
        for (int i = 0; i < UIStateObject.Length; i++)
        {
            UIStateObject[i] = GameObject.Find("State" + (i + 1).ToString()).gameObject;
            image[i] = UIStateObject[i].GetComponent<Image>();
            spriteText[i] = UIStateObject[i].transform.GetChild(0).GetComponent<Text>();
            spriteText[i].enabled = false;
        }

        ambientIntensity = RenderSettings.ambientIntensity;
        ambientColor = RenderSettings.ambientSkyColor;
        Debug.Log(ambientColor);
		// Emission starts black so items are not lit before an ability turns it on.
		for (int i = 0; i < itemMaterials.Length; i++) {
			itemMaterials [i].SetColor ("_EmissionColor", new Color (0, 0, 0));
            
        }
		nightvisionColor = RenderSettings.ambientSkyColor.r;
	}

    /// <summary>
    /// Fades the white zombie overlay up to alpha 1 and back to 0, then stops until the next grant
    /// or restore.
    /// </summary>
    void Update()
    {
        //ゾンビから超能力をもらったら
        if (zombieFlg)
        {
            //エフェクトのフェードの増減値を判定
            if (fadeFlg == false)
            {
                //アルファ値を徐々に増やす
                alpha += Time.deltaTime;
                zombieEffect.color = new Color(255, 255, 255, alpha);
                if (alpha >= 1)
                {
                    //エフェクトのフェードの増減値をtrueに
                    fadeFlg = true;
                }
            }
            else
            {
                //アルファ値を徐々に減らす
                alpha -= Time.deltaTime;
                zombieEffect.color = new Color(255, 255, 255, alpha);
                if (alpha <= 0)
                {
                    fadeFlg = false;
                    zombieFlg = false;
                    alpha = 0;
                }
            }
        }

       
            // Night vision raises the sky red level by deltaTime/100000 each frame, about 0.00001
            // per second, up to 0.4, with green at double the red.
            if (nightvisionFlg && nightvisionColor < 0.4)
            {
                nightvisionColor += Time.deltaTime /100000;
                RenderSettings.ambientSkyColor = new Color(nightvisionColor, nightvisionColor*2, nightvisionColor, 255);
                Debug.Log("NIGHT");
            }
            // After night vision ends, the level falls at the same rate while it stays at or above
            // the red level captured in Start; once below, the fade flag clears.
            if(ambientColor.r <= nightvisionColor && nightvisionFadeFlg)
            {
                nightvisionColor -= Time.deltaTime / 100000;
                RenderSettings.ambientSkyColor = new Color(nightvisionColor, nightvisionColor, nightvisionColor, 255);
                Debug.Log("-NIGHT");
            }
            else
            {
                nightvisionFadeFlg = false;
            }
    }

    /// <summary>
    /// Empties slot id (1 to 3) so RandomGetAbility can fill it again; call after RestoreState,
    /// which reads it.
    /// </summary>
    public void InitRandomID(int id)
    {
        randomID[id - 1] = 0;//ゾンビスライダーの値に従い更新される能力のIDを初期化。回復用メソッド
    }

    /// <summary>
    /// True if any of the three slots holds ITEMEMISSION.
    /// </summary>
    public bool IsItemEmission()
    {
        Debug.Log(randomID[0]);
        Debug.Log(randomID[1]);
        Debug.Log(randomID[2]);
        if ( randomID[0] == (int)STATUS.ITEMEMISSION||
             randomID[1] == (int)STATUS.ITEMEMISSION||
             randomID[2] == (int)STATUS.ITEMEMISSION)
        {
            return true;
        }
        return false;
    }

    //ゾンビから超能力をもらう時のメソッド
    public void RandomGetAbility()
    {
        //フラグの変更とエフェクト表示
        zombieFlg = true;
        zombieEffect.enabled = true;
        // Sets Player's latch so the same gauge threshold does not grant again.
        player.ChangeSpecialAbilityFlg(true);

        bool flg = true;

        //乱数の結果が被らないようにやっている。
        //	1.被っていたらもっかい振る
        //	2.被っていなけばflgをfalseにして振らない
        //	3.超能力ID9番のライトがアイテムと同じ色になるは3番目の能力にはいれせないため
        while (flg)
        {
            // Integer RandomRange excludes the maximum, so id runs from 1 to the number of entries
            // in entityState.param, matching the param[id - 1] lookups.
            id = Random.RandomRange(1, GameManager.entityState.param.Count + 1);
            if (randomID[0] != id && randomID[1] != id && randomID[2] != id)
            {
                flg = false;
            }
            // ITEMEMISSION always forces a redraw, so this loop never ends on it.
            if (id == (int)STATUS.ITEMEMISSION)
            {
                flg = true;
            }
        }
        //何になるか修正
        switch (id)
        {
            case (int)STATUS.LIFE_UP:
                // +1 applies an ability; RestoreState reuses these methods with the opposite sign.
                LifeUp(id, +1);
                break;
            case (int)STATUS.POWER_UP:
                PowerUp(id, +1);
                break;
            case (int)STATUS.ATTACKSPEED_UP:
                AttackSpeedUp(id, +1);
                break;

            case (int)STATUS.LIFE_DOWN:
                LifeUp(id, -1);
                break;
            case (int)STATUS.POWER_DOWN:
                PowerUp(id, -1);
                break;
            case (int)STATUS.ATTACKSPEED_DOWN:
                AttackSpeedUp(id, -1);
                break;

            case (int)STATUS.NIGHTVISION:
                NightVision(id, +1);
                break;
            case (int)STATUS.BLIND:
                Blind(id, +1);
                break;
            case (int)STATUS.ITEMEMISSION:
                ItemEmission(id, +1);
                break;
            case (int)STATUS.ZOMBIERATIOUP:
                ZombieRatioUp(id, +1);
                break;
            case (int)STATUS.ZOMBIERATIODOWN:
                ZombieRatioDown(id, +1);
                break;
            default:
                break;
        }
        //特殊能力IDをランダムで入れた配列に能力IDを入れる
        for (int i = 0; i < randomID.Length; i++)
        {
            // Fills the first empty slot; the break stops after one.
            if (randomID[i] == 0)
            {
                randomID[i] = id;
                //UI画像配列を探索
                for (int j = 0; j < UISprite.Length; j++)
                {
                    //配列の中に乱数の結果と同じ名前のものがあれば
                    if ((UISprite[j]).name == GameManager.entityState.param[id - 1].name)
                    {
                        //UIの表示と名前と色を変える
                        image[i].sprite = UISprite[j];
                        image[i].color = new Color(255, 255, 255, 1);
                        spriteText[i].enabled = true;
                        spriteText[i].text = GameManager.entityState.param[id - 1].description;
                        // Plus entries show green text and Minus entries red; any other tag leaves
                        // the color unchanged.
                        if(GameManager.entityState.param[id - 1].tag == "Plus")
                        {
                            spriteText[i].color = new Color(0, 255, 0, 255);
                        }
                        else if (GameManager.entityState.param[id - 1].tag == "Minus")
                        {
                            spriteText[i].color = new Color(255, 0, 0, 255);
                        }
                    }
                }
                break;
            }
        }

        Debug.Log(GameManager.entityState.param[id -1].name);
    }

    public void RestoreState(int num)
    {
        // num is 1 to 3; an empty slot (0) reaches default, so only the flash and UI hiding
        // happen.
        int defaultState = randomID[num-1];

        //フラグの変更とエフェクト表示
        zombieFlg = true;
        zombieEffect.enabled = true;

        Debug.Log(num);
        Debug.Log(defaultState);

        //元に戻す能力を判定
        switch (defaultState)
        {
            case (int)STATUS.LIFE_UP:
                // Both LIFE_UP and LIFE_DOWN are undone by a reset to 100 rather than by the
                // opposite delta.
                RestoreLife();
                break;
            case (int)STATUS.POWER_UP:
                // Undoing uses the opposite sign of the grant: UP entries take -1, DOWN entries
                // +1.
                PowerUp(defaultState, -1);
                break;
            case (int)STATUS.ATTACKSPEED_UP:
                AttackSpeedUp(defaultState, -1);
                break;

            case (int)STATUS.LIFE_DOWN:
                RestoreLife();
                break;
            case (int)STATUS.POWER_DOWN:
                PowerUp(defaultState, 1);
                break;
            case (int)STATUS.ATTACKSPEED_DOWN:
                AttackSpeedUp(defaultState, 1);
                break;

            case (int)STATUS.NIGHTVISION:
                NightVision(defaultState, -1);
                break;
            case (int)STATUS.BLIND:
                Blind(defaultState, -1);
                break;
            case (int)STATUS.ITEMEMISSION:
                ItemEmission(defaultState, -1);
                break;
            case (int)STATUS.ZOMBIERATIOUP:
                ZombieRatioUp(defaultState, -1);
                break;
            case (int)STATUS.ZOMBIERATIODOWN:
                ZombieRatioDown(defaultState, -1);
                break;
            default:
                break;
        }
        //UIの表示の色をゼロに、名前のテキストを表示しないように指定
        image[num - 1].color = new Color(255, 255, 255, 0);
        spriteText[num - 1].enabled = false;
        Debug.Log("RestoreState" + defaultState.ToString());
    }

    //ライフの値を+-乱数の値でする
    void LifeUp(int id, int plusOrMinus)
    {
        //プレイヤーに保存しているライフとスライダーのライフに加減
        Player.RandomState.life += (int)GameManager.entityState.param[id-1].variation * plusOrMinus;
        // Life, slider value and slider maximum all move by variation times plusOrMinus; e.g.
        // variation 20 with -1 takes a maximum of 100 to 80.
        player.HP_Slider.value += (int)GameManager.entityState.param[id - 1].variation * plusOrMinus;
        player.HP_Slider.maxValue += (int)GameManager.entityState.param[id - 1].variation * plusOrMinus;
        player.HPText.text = ((int)player.HP_Slider.value).ToString();
    }

    void RestoreLife()
    {
        // Resets life, value and maximum to a fixed 100, whatever they were before.
        Player.RandomState.life = 100;
        player.HP_Slider.value = 100;
        player.HP_Slider.maxValue = 100;
        player.HPText.text = ((int)player.HP_Slider.value).ToString();
        Debug.Log("RestoreLife");
    }
    //パワーの値を+-乱数の値でする
    void PowerUp(int id, int plusOrMinus)
    {
        Player.RandomState.power += (int)GameManager.entityState.param[id - 1].variation * plusOrMinus;
    }

    //アタックスピードの値を+-乱数の値でする
    void AttackSpeedUp(int id, int plusOrMinus)
    {
        Player.RandomState.attackSpeed += (int)GameManager.entityState.param[id - 1].variation * plusOrMinus;

        if (playerItemBox.GetEquipWeapon() != null)
        {
            // Reapplies the equipped weapon's attack speed to the arm Animator at once; with
            // nothing equipped only the stored stat changes.
            player.GetAnimator().speed = playerItemBox.GetEquipWeapon().GetComponent<ItemStatus>().GetAttackSpeed();
        }

    }

    //暗視能力
    void NightVision(int id,int plusOrMinus)
    {
        if (plusOrMinus > 0)
        {
            nightvisionFlg = true;
            // Intensity is set straight to the entry's variation; the sky color ramp happens in
            // Update.
            RenderSettings.ambientIntensity = GameManager.entityState.param[id - 1].variation;
        }
        else
        {
            nightvisionFlg = false;
            nightvisionFadeFlg = true;
            // Puts back the intensity captured in Start and starts the downward color ramp.
            RenderSettings.ambientIntensity = ambientIntensity;
        }
    }

    void Blind(int id,int plusOrMinus)
    {
        if (plusOrMinus > 0)
        {
            // Shows or hides the blind overlay image.
            blindEffect.enabled = true;
        }
        else
        {
            blindEffect.enabled = false;
        }
    }

	void ItemEmission(int id,int plusOrMinus){
		if (plusOrMinus > 0) {
			for (int i = 0; i < itemMaterials.Length; i++) {
                // The Standard shader renders emission only with the _EMISSION keyword on; items
                // then glow yellow until emission is set back to black.
                itemMaterials[i].EnableKeyword ("_EMISSION");
				itemMaterials [i].SetColor ("_EmissionColor", new Color (1, 1, 0));
			}
		}
		else{
			for (int i = 0; i < itemMaterials.Length; i++) {
				itemMaterials [i].SetColor ("_EmissionColor", new Color (0, 0, 0));
			}
		}
	}

    void ZombieRatioUp(int id,int plusOrMinus)
    {
        if (plusOrMinus > 0)
        {
            // zombieRatio multiplies gauge growth in Player.Update; undoing sets it back to the
            // neutral 1.
            Player.RandomState.zombieRatio = GameManager.entityState.param[id - 1].variation;
        }
        else
        {
            Player.RandomState.zombieRatio = 1;
        }
	}

	void ZombieRatioDown(int id,int plusOrMinus)
	{
		if (plusOrMinus > 0)
		{
			// Same as ZombieRatioUp: the entry's variation decides whether the gauge speeds up or
			// slows down.
			Player.RandomState.zombieRatio = GameManager.entityState.param[id - 1].variation;
            Debug.Log(GameManager.entityState.param[id - 1].variation);
            Debug.Log(GameManager.entityState.param[id - 2].variation);
            Debug.Log(Player.RandomState.zombieRatio);
        }
		else
		{
			Player.RandomState.zombieRatio = 1;
		}
	}
}
