/*
 * Sits on a trigger collider that is a child of the player and tracks at most one nearby pickup or
 * gimmick in touchItem, showing a prompt in the TouchText label. On Fire1 it either adds the item
 * to the parent's PlayerItemBox and destroys it, or runs Operate for gimmicks such as stairs, the
 * cure, doors, levers and item boxes. Fire2 drops the equipped item when nothing is prompted.
 * Taking the cure starts an effect that fades an image in and then darkens it before
 * GameManager.GameClear loads the title.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GetItem : MonoBehaviour {
    //拾うことのできるものが出るテキスト
    private GameObject touchTextObj;
    private Text touchText;

    //アイテム取得判定
    bool touchFlg;
    /// <summary>
    /// Cleared for 0.3 seconds after each pickup; isTouchFlg reports true during that window.
    /// </summary>
    bool waitFlg;
    bool gameClearFlg;
    float alpha;
    float changeColor;

    //アイテムを格納するもの
    GameObject touchItem;

    /// <summary>
    /// Both are read from the parent object in Start, so this component must sit on a direct child
    /// of the object holding Player and PlayerItemBox.
    /// </summary>
    Player player;
    PlayerItemBox itemBox;

    // アニメーターコンポーネント
    private Animator animator;
    // アニメーターステートのアクセス
    private AnimatorStateInfo animStateInfo;

    UnityEngine.UI.Image gameClearEffect;

    // Use this for initialization
    void Start () {
        //アイテム名表示テキスト取得
        touchTextObj = GameObject.FindWithTag("TouchText").gameObject;
        touchText = touchTextObj.GetComponent<Text>();
        touchText.text = "";
        touchFlg = false;

        //プレイヤー取得
        player = this.gameObject.transform.parent.GetComponent<Player>();

        //アイテムボックス取得
        itemBox = this.gameObject.transform.parent.GetComponent<PlayerItemBox>();

        //ゲームクリア用効果
        gameClearEffect = GameObject.Find("GameClearEffect").GetComponent<UnityEngine.UI.Image>();
        changeColor = 1;

        //拾うタイミング用
        waitFlg = true;
    }
	
	// Update is called once per frame
	void Update () {

        // touchItem can be destroyed by other code while touchFlg is still true, so the flag goes
        // with it.
        if (touchItem == null)
        {
            touchFlg = false;
        }
        // Fire1 acts only on the one object held in touchItem; non-gimmicks are picked up with
        // their id and a state from GetRandomState, gimmicks go to Operate.
        if (Input.GetButtonDown("Fire1") && touchFlg == true)
        {
            //ギミックでない場合はアイテム取得
            if (touchItem.tag != "Gimmick")
            {
                //アイテムボックスが空いているかどうか
                bool addItemFlg = itemBox.AddItem(touchItem.GetComponent<ItemStatus>().id, touchItem.GetComponent<ItemStatus>().GetRandomState());

                //空いている
                if (addItemFlg == true)
                {
                    //アイテム取得のサウンド
                    Sound.main.PlaySound((int)Sound.SOUND_LABEL.SE_ITEM);
                    // The object is destroyed only after AddItem accepts it; if the box is full
                    // the object stays and the prompt changes instead.
                    Destroy(touchItem.transform.gameObject);

                    //テキスト用変数初期化
                    touchFlg = false;
                    touchText.text = "";
                    //連打で拾うまで時間をおく
                    waitFlg = false;
                    // Invoke calls waitTime after 0.3 seconds of scaled time, setting waitFlg back
                    // to true.
                    Invoke("waitTime", 0.3f);
                }
                else
                {
                    touchText.text = "アイテムがいっぱいです";
                }
            }
            else
            {
                Operate();
            }
        }
        //アイテム捨てる
        if (Input.GetButtonDown("Fire2") && touchFlg == false && player.isAnimation() == false)
        {
            // Dropping requires no prompted object and no running player animation, so right-click
            // near an item does nothing here.
            itemBox.DropItem();
        }

        //ゲームクリア用更新
        if (gameClearFlg == true)
        {
            // Example: alpha rises by deltaTime/3, so the image fades in over about 3 seconds;
            // then changeColor falls from 1 toward 0 over about 3 more, and once red is no longer
            // above 0 GameClear starts its 5-second fade.
            if (alpha < 1)
            {
                alpha += Time.deltaTime / 3.0f;
                gameClearEffect.color = new Color(255, 255, 255, alpha);
            }
            else
            {
                if (gameClearEffect.color.r > 0)
                {
                    changeColor -= Time.deltaTime / 3.0f;
                    gameClearEffect.color = new Color(changeColor, changeColor, changeColor, 255);
                }
                else
                {
                    gameClearFlg = false;
                    GameManager.GameClear();
                }
            }
        }

    }

    //拾えるものにあたっているかどうか
    void OnTriggerEnter(Collider collider)
    {
        // Pickups claim touchItem only when it is empty, so the first item entered keeps the
        // prompt; gimmicks below always take it over.
        if (collider.tag == "Item" || collider.tag == "Weapon" || collider.tag == "Cure")
        {
            if (touchItem == null)
            {
                touchFlg = true;
                touchItem = collider.gameObject.transform.gameObject;
                touchText.text = "左クリック : " + touchItem.name + "を拾う";
            }
        }

        if (collider.tag == "Gimmick")
        {
            touchFlg = true;
            touchItem = collider.gameObject.transform.gameObject;
            // Gimmick prompts depend on the root object's name, so these objects must sit under
            // roots with exactly these names.
            if (touchItem.transform.root.name == "ドア" || touchItem.transform.root.name == "アイテムボックス")
            {
                touchText.text = "左クリック : " + touchItem.transform.root.name + "を開く";
            }

            else if (touchItem.transform.root.name == "鉄格子&レバー" || touchItem.transform.root.name == "鉄格子&レバー_マップ")
            {
                string str = touchItem.name;
                str = str.Remove(3, 1);
                touchText.text = "左クリック : " + str + "を操作する";
            }

            else if (touchItem.transform.root.name == "階段")
            {
                touchText.text = "左クリック : 下に降りる";
            }
            else if (touchItem.transform.root.name == "特効薬")
            {
                touchText.text = "左クリック : " + touchItem.name + "を手に入れる";
            }
        }
    }

    /// <summary>
    /// Repeats the OnTriggerEnter logic every physics step, so after an exit clears touchItem,
    /// another object still inside the trigger claims it again.
    /// </summary>
    void OnTriggerStay(Collider collider)
    {
        if (collider.tag == "Item" || collider.tag == "Weapon" || collider.tag == "Cure")
        {
                if (touchItem == null)
                {
                    touchFlg = true;
                    touchItem = collider.gameObject.transform.gameObject;
                    touchText.text = "左クリック : " + touchItem.name + "を拾う";
                }
        }

        if (collider.tag == "Gimmick")
        {
            touchFlg = true;
            touchItem = collider.gameObject.transform.gameObject;
            if (touchItem.transform.root.name == "ドア" || touchItem.transform.root.name == "アイテムボックス")
            {
                touchText.text = "左クリック : " + touchItem.transform.root.name + "を開く";
            }

            else if (touchItem.transform.root.name == "鉄格子&レバー" || touchItem.transform.root.name == "鉄格子&レバー_マップ")
            {
                string str = touchItem.name;
                str = str.Remove(3, 1);
                touchText.text = "左クリック : " + str + "を操作する";
            }

            else if (touchItem.transform.root.name == "階段")
            {
                touchText.text = "左クリック : 下に降りる";
            }
            else if (touchItem.transform.root.name == "特効薬")
            {
                touchText.text = "左クリック : " + touchItem.name + "を手に入れる";
            }
        }
    }

    //拾えるものから離れた時
    void OnTriggerExit(Collider collider)
    {
        // Any tagged exit clears touchItem, even if the exiting collider is not the one held;
        // OnTriggerStay then refills it from whatever is still inside.
        if (collider.tag == "Item" || collider.tag == "Weapon" || collider.tag == "Cure" || collider.tag == "Gimmick")
        {
            if (touchItem != null)
            {
                touchFlg = false;
                touchItem = null;
            }
        }
        touchText.text = "";
    }

    void Operate()
    {
        // Stairs and the cure are matched on the touched object's own name, while doors and levers
        // below use the root name.
        if (touchItem.name == "階段")
        {
            GameManager.MoveScene();
            // Moves to the next scene and saves the equipment, then returns without touching any
            // animator.
            ShortcutManager.SaveEquipment();
            Sound.main.PlaySound((int)Sound.SOUND_LABEL.SE_STAGECHANGE);
            return;
        }
        if (touchItem.name == "特効薬")
        {
            Destroy(touchItem.transform.gameObject);
            touchFlg = false;
            //ゲームクリア処理をする
            GameManager.GameClearText();
            // Starts the effect run from Update; the first-person controller is disabled so it
            // stops driving the player during the effect.
            gameClearFlg = true;
            touchText.text = "";
            player.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled = false;
            player.ChangeGameClearFlg(true);
            return;
        }

        if (touchItem.transform.root.name == "ドア")
        {
            animator = touchItem.transform.root.gameObject.GetComponent<Animator>();
            // Doors animate on their root object, levers and other gimmicks on the touched object
            // itself; the sound plays before the animation check below.
            Sound.main.PlaySound((int)Sound.SOUND_LABEL.SE_DOOR);
        }
        else
        {
            animator = touchItem.GetComponent<Animator>();
            Sound.main.PlaySound((int)Sound.SOUND_LABEL.SE_LEVER);
            Sound2.main.PlaySound((int)Sound2.SOUND_LABEL.SE_OPENING);
        }
        animStateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // normalizedTime above 1 means the current state on layer 0 has played through at least
        // once, so a click during an unfinished animation changes nothing.
        if (animStateInfo.normalizedTime > 1.0f)
        {
            bool flg;
            // Change is toggled: if already set the gimmick goes back (flg false), otherwise it
            // opens (flg true); a door's root collider is on only while closed.
            if (animator.GetBool("Change"))
            {
                flg = false;
                if (touchItem.transform.root.name == "ドア")
                {
                    touchItem.transform.root.GetComponent<BoxCollider>().enabled = true;
                }
                if (touchItem.transform.name == "レバー1" || touchItem.transform.name == "レバー2")
                {
                    // For the lever children, the grate root's collider, its animator and both
                    // levers through Grate.ChangeLever switch together, keeping the grate and its
                    // two levers in the same state.
                    touchItem.transform.root.GetComponent<BoxCollider>().enabled = true;
                    touchItem.transform.root.GetComponent<Animator>().SetBool("Change", flg);
                    touchItem.transform.root.GetComponent<Grate>().ChangeLever(flg);
                }
            }
            else
            {
                flg = true;
                if (touchItem.transform.root.name == "ドア")
                {
                    touchItem.transform.root.GetComponent<BoxCollider>().enabled = false;
                }
                if (touchItem.transform.name == "レバー1" || touchItem.transform.name == "レバー2")
                {
                    touchItem.transform.root.GetComponent<BoxCollider>().enabled = false;
                    touchItem.transform.root.GetComponent<Animator>().SetBool("Change", flg);
                    touchItem.transform.root.GetComponent<Grate>().ChangeLever(flg);
                }

                if (touchItem.transform.root.name == "アイテムボックス")
                {
                    // An item box's root collider is only turned off here; the other branch does
                    // not turn it back on.
                    touchItem.transform.root.GetComponent<BoxCollider>().enabled = false;
                }
            }
            animator.SetBool("Change", flg);
        }
    }

    void waitTime()
    {
        waitFlg = true;
    }

    public bool isTouchFlg()
    {
        // True while something is prompted or during the 0.3-second wait after a pickup.
        if (touchFlg == false && waitFlg == true)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
