/*
 * Manages the player's six shortcut slots and the objects held in hand. The slots' item ids and
 * random states live in ShortcutManager's static arrays, with id 0 meaning empty. Start caches
 * sibling components, finds the ShortcutManager by its Shortcut tag, registers this component with
 * it and collects the Box1 to Box6 UI objects. AddItem fills the first empty slot and calls Equip
 * when that slot is selected; Equip loads the item's prefab from Resources, parents it to
 * WeponEquipPoint and gives it a new or carried random state. The torch is held separately on
 * TorchEquipPoint, and the drop, throw and delete methods clear both the held object and its slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerItemBox : MonoBehaviour {
    /// <summary>
    /// Index i holds the UI box under child i+1 of the ShortcutManager; for example, 0 maps to
    /// 1/Box1.
    /// </summary>
    private GameObject[] ShortcutItemBox;
    /// <summary>
    /// Matched to items by a sprite name equal to the table's item name.
    /// </summary>
    public Sprite[] UISprite;

    private Player player;
    private ShortcutManager shortcutManager;
    private SpecialAbility specialAbility;
    private Shot shot;
    public GameObject WeponEquipPoint;
    public GameObject TorchEquipPoint;
    /// <summary>
    /// Table id of the held item; 0 when nothing is held.
    /// </summary>
    private int EquipID;
    private GameObject EquipWepon;
    private GameObject Torch;

    // Use this for initialization
    void Start()
    {
        player = gameObject.GetComponent<Player>();
        shortcutManager =  GameObject.FindWithTag("Shortcut").gameObject.GetComponent<ShortcutManager>();
        specialAbility = gameObject.GetComponent<SpecialAbility>();
        shortcutManager.setPlayerItemBox(gameObject.GetComponent<PlayerItemBox>());
        shot = gameObject.GetComponent<Shot>();
        ShortcutItemBox = new GameObject[6];
        for (int i = 0; i < ShortcutItemBox.Length; i++)
        {
            string num = (i + 1).ToString();
            ShortcutItemBox[i] = (shortcutManager.gameObject.transform.FindChild(num).transform.FindChild("Box" + num)).gameObject;

        }
        EquipID = 0;
    }

    // Update is called once per frame
    void Update()
    {
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        // Scrolling is ignored during an attack. The signed scroll amount is passed on.
        if (scroll != 0 && !player.isAttack())
        {
            shortcutManager.changeShortcut(scroll);
        }
    }

    /// <summary>
    /// Returns false when every slot is filled. The table is indexed by id-1 here, so rows are
    /// assumed to follow ids.
    /// </summary>
    public bool AddItem(int id, ItemStatus.RandamItemState itemStatus)
    {
        for (int i = 0; i < ShortcutManager.ShortcutItem.Length; i++)
        {
            if (ShortcutManager.ShortcutItem[i] == 0)
            {
                ShortcutManager.ShortcutItem[i] = id;
                ShortcutManager.ShortcutRandamItemStatus[i] = itemStatus;
                if (i == shortcutManager.GetShortcutNum())
                {
                    // The torch never goes in hand. Selecting its slot only updates the item text.
                    if (GameManager.entityItem.param[id - 1].name != "たいまつ")
                    {
                        Equip(id, itemStatus);
                    }
                    else
                    {
                        ShortcutManager.ChangeItemText("たいまつ");
                    }
                }
                if (GameManager.entityItem.param[id - 1].name == "たいまつ")
                {
                    // A torch goes on TorchEquipPoint whichever slot it lands in, but only when
                    // none is held yet.
                    if (Torch == null)
                    {
                        EquipTorch(id);
                    }
                }

                for (int j = 0; j < GameManager.entityItem.param.Count; j++)
                {
                    if (GameManager.entityItem.param[j].id == id)
                    {
                        // Every sprite whose name matches is applied, so the last match wins.
                        for (int k = 0; k < UISprite.Length; k++)
                        {
                            if (GameManager.entityItem.param[j].name == UISprite[k].name)
                            {
                                ShortcutItemBox[i].GetComponent<ShortcutZone>().ChangeUI(UISprite[k]);
                            }
                        }
                    }
                }
                return true;
            }
        }
        return false;
    }

    public void Equip(int id, ItemStatus.RandamItemState itemStatus)
    {
        // Id 0 is an empty slot and leaves the current item in hand.
        if(id == 0)
        {
            return;
        }
        // Unity destroys at the end of the frame, so the old item lingers until then. EquipWepon
        // is reassigned below.
        Destroy(EquipWepon);
        for (int i = 0; i < GameManager.entityItem.param.Count; i++)
        {
            if (GameManager.entityItem.param[i].id == id)
            {
                // Only table tags WEAPON, ITEM or CURE spawn an object.
                if (GameManager.entityItem.param[i].tag == "WEAPON" || GameManager.entityItem.param[i].tag == "ITEM" || GameManager.entityItem.param[i].tag == "CURE")
                {
                    string item = GameManager.entityItem.param[i].name;
                    //previewsに追加しないとビルド時に勝手になくなる
                    string path = "Prefab/Item/" + item;
                    // Prefabs are found by item name under Resources/Prefab/Item, so each prefab
                    // name must equal its table name.
                    GameObject go = (GameObject)Resources.Load(path);
                    //右手装備
                    EquipWepon = Instantiate(go, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                    EquipWepon.name = go.name;
                    EquipWepon.transform.parent = WeponEquipPoint.transform;
                    EquipWepon.transform.localPosition = new Vector3(0, 0, 0);
                    EquipWepon.transform.localEulerAngles = new Vector3(0, 0, 0);
                    // Physics is frozen so the held item follows the hand instead of falling.
                    Rigidbody rb = EquipWepon.GetComponent<Rigidbody>();
                    if (rb)
                    {
                        rb.useGravity = false;
                        rb.constraints = RigidbodyConstraints.FreezeAll;
                    }
                    // Both the root collider and child 0's hit collider are disabled. Child 0 must
                    // carry a BoxCollider, and ChangeCollider turns it back on for attacks.
                    EquipWepon.GetComponent<BoxCollider>().enabled = false;
                    ChangeCollider(false);
                    //当たり判定
					if (EquipWepon.tag == "Weapon" && EquipWepon.transform.GetChild(0).tag != "Gun")
					{
						// Melee weapons get WeaponCollision on child 0. Guns keep the Gun tag and
						// enable Shot below.
						EquipWepon.transform.GetChild(0).tag = "WeaponCollision";
					}

                    EquipID = id;
                    if (EquipWepon.transform.GetChild(0).tag == "Gun")
                    {
                        shot.enabled = true;
                    }
                }
                // Animation speed follows the item's attack speed, taken from the table plus the
                // player's random bonus.
                player.GetAnimator().speed = EquipWepon.GetComponent<ItemStatus>().GetAttackSpeed();
            }
        }
        
        // An empty state is created first, because SetRandomState copies into an existing object.
        EquipWepon.GetComponent<ItemStatus>().MakeRandamItemState();
        // Null means a newly found item. Init loads stats and rolls a state, which is then stored
        // in the selected slot. Init runs before the new object's Start, so Start skips its own
        // loading.
        if (itemStatus == null)
        {
            EquipWepon.GetComponent<ItemStatus>().Init();
            itemStatus = EquipWepon.GetComponent<ItemStatus>().getRandamState();
            ShortcutManager.ShortcutRandamItemStatus[shortcutManager.GetShortcutNum()] = itemStatus;
        }
        else
        {
            // A carried state is copied in and marks the item so its Start won't roll again.
            // ConfigState then adds the quality and bullet suffixes to the name.
            EquipWepon.GetComponent<ItemStatus>().SetRandomState(itemStatus);
            EquipWepon.GetComponent<ItemStatus>().ConfigState();
        }
        // The shortcut text shows the name with its suffixes.
        ShortcutManager.ChangeItemText(EquipWepon.name);
    }
    /// <summary>
    /// Always loads the torch prefab; id is only checked against 0.
    /// </summary>
    public void EquipTorch(int id)
    {
        if(id == 0)
        {
            return;
        }
        string item = "たいまつ";
        //previewsに追加しないとビルド時に勝手になくなる
        string path = "Prefab/Item/" + item;
        GameObject go = (GameObject)Resources.Load(path);
        Torch = Instantiate(go, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        Torch.name = go.name;
        Torch.transform.parent = TorchEquipPoint.transform;
        Torch.transform.localPosition = new Vector3(0, 0, 0);
        Torch.transform.localEulerAngles = new Vector3(0, 0, 0);
        Rigidbody rb = Torch.GetComponent<Rigidbody>();
        if (rb)
        {
            rb.useGravity = false;
            rb.constraints = RigidbodyConstraints.FreezeAll;
        }
        Torch.GetComponent<BoxCollider>().enabled = false;
    }

    public void DropItem()
    {
        // Item id in the selected slot.
        int ID = ShortcutManager.ShortcutItem[shortcutManager.GetShortcutNum()];
        // The torch is checked by name before the empty-slot check, and DropTorch handles it.
        if (shortcutManager.GetSelectShortcutItemName() == "たいまつ")
        {
            DropTorch(ID);
            return;
        }
        if (ID == 0)
        {
            return;
        }
        for (int i = 0; i < GameManager.entityItem.param.Count; i++)
        {
            if (GameManager.entityItem.param[i].id == ID)
            {
                string item = GameManager.entityItem.param[i].name;
                //previewsに追加しないとビルド時に勝手になくなる
                string path = "Prefab/Item/" + item;
                GameObject go = (GameObject)Resources.Load(path);

                // Camera forward is flattened to the ground plane and scaled to 2.5 units. For
                // example, forward (0, 0.6, 0.8) becomes (0, 0, 0.8), then (0, 0, 1), then (0, 0,
                // 2.5).
                Vector3 loadPos = Vector3.Scale(Camera.main.transform.forward, new Vector3(1, 0, 1)).normalized * 2.5f;
                loadPos = loadPos + this.gameObject.transform.position;
                GameObject Drop = Instantiate(go, loadPos, Quaternion.identity) as GameObject;
                Drop.transform.Rotate(new Vector3(Random.RandomRange(0,360), Random.RandomRange(0, 360), Random.RandomRange(0, 360)));
                Drop.name = go.name;
                // The dropped copy gets its own state holding the held item's values, so it keeps
                // its quality and bullets and its Start does not reroll.
                Drop.GetComponent<ItemStatus>().MakeRandamItemState();
                Drop.GetComponent<ItemStatus>().SetRandomState(EquipWepon.GetComponent<ItemStatus>().GetRandomState());
                Drop.GetComponent<ItemStatus>().ConfigState();

                Destroy(EquipWepon);
                EquipID = 0;
                shortcutManager.deleteShortcut(ID, shortcutManager.GetShortcutNum());
                // Destroy is deferred to the end of the frame, so the held object can still be
                // read here.
                if (EquipWepon.transform.GetChild(0).tag == "Gun")
                {
                    shot.enabled = false;
                }
                return;
            }
        }
    }

    /// <summary>
    /// Clears the hand and disables Shot but leaves the shortcut slot filled.
    /// </summary>
    public void DeleteWeapon()
    {
        Destroy(EquipWepon);
        EquipID = 0;
        shot.enabled = false;
    }

    public void DropTorch(int id)
    {
        string item = "たいまつ";
        //previewsに追加しないとビルド時に勝手になくなる
        string path = "Prefab/Item/" + item;
        GameObject go = (GameObject)Resources.Load(path);

        // One unit ahead on the ground plane, shifted randomly by up to 0.5 along world X.
        Vector3 loadPos = Vector3.Scale(Camera.main.transform.forward, new Vector3(1, 0, 1)).normalized;
        loadPos = loadPos + this.gameObject.transform.position + new Vector3(Random.RandomRange(-0.5f, 0.5f), 0, 0);
        GameObject Drop = Instantiate(go, loadPos, Quaternion.identity) as GameObject;
        Drop.transform.Rotate(new Vector3(Random.RandomRange(0, 360), Random.RandomRange(0, 360), Random.RandomRange(0, 360)));
        Drop.name = go.name;
        Destroy(Torch);
        // If the slots still hold a torch, a new one is put on TorchEquipPoint. The value 11 is
        // passed, which EquipTorch only checks against 0.
        shortcutManager.deleteShortcut(id, shortcutManager.GetShortcutNum());
        if (shortcutManager.IsPossessionTorch())
        {
            EquipTorch(11);
        }
    }

    /// <summary>
    /// Spawns the torch like DropTorch, then pushes it forward and upward. The prefab must have a
    /// Rigidbody.
    /// </summary>
    public void ThrowTorch()
    {
        int ID = ShortcutManager.ShortcutItem[shortcutManager.GetShortcutNum()];
        string item = "たいまつ";
        //previewsに追加しないとビルド時に勝手になくなる
        string path = "Prefab/Item/" + item;
        GameObject go = (GameObject)Resources.Load(path);

        Vector3 loadPos = Vector3.Scale(Camera.main.transform.forward, new Vector3(1, 0, 1)).normalized;
        loadPos = loadPos + this.gameObject.transform.position + new Vector3(Random.RandomRange(-0.5f, 0.5f), 0, 0);
        GameObject Drop = Instantiate(go, loadPos, Quaternion.identity) as GameObject;
        Drop.transform.Rotate(new Vector3(Random.RandomRange(0, 360), Random.RandomRange(0, 360), Random.RandomRange(0, 360)));
        Drop.name = go.name;
        // The force is 500 along camera forward plus 200 along camera up, applied with AddForce's
        // default mode.
        Vector3 power = Camera.main.transform.forward * 500.0f + Camera.main.transform.up * 200.0f;
        Drop.GetComponent<Rigidbody>().AddForce(power);

        Destroy(Torch);
        shortcutManager.deleteShortcut(ID, shortcutManager.GetShortcutNum());
        if (shortcutManager.IsPossessionTorch())
        {
            EquipTorch(11);
        }
    }
    public bool IsSelectTorch()
    {
        if (shortcutManager.GetSelectShortcutItemName() == "たいまつ")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// deleteShortcut receives EquipID before it is reset to 0.
    /// </summary>
    public void DeleteEquipWeapon()
    {
        Destroy(EquipWepon);
        shortcutManager.deleteShortcut(EquipID, shortcutManager.GetShortcutNum());
        EquipID = 0;
    }

    public ItemStatus GetItemStatus()
    {
        if (EquipWepon != null)
        {
            return EquipWepon.GetComponent<ItemStatus>();
        }
        else
        {
            return null;
        }
    }

    public string GetWeaponTag()
    {
        if (EquipWepon != null)
        {
            return EquipWepon.tag;
        }
        else
        {
            return null;
        }
    }
    public GameObject GetEquipWeapon()
    {
        return EquipWepon;
    }

    /// <summary>
    /// Toggles child 0's hit collider, so an item must be held.
    /// </summary>
    public void ChangeCollider(bool flg)
    {
        EquipWepon.transform.GetChild(0).GetComponent<BoxCollider>().enabled = flg;
    }

    /// <summary>
    /// Heavy attacks make GetDamage multiply by 1.5.
    /// </summary>
    public void ChangeHeavyAttackFlg(bool flg)
    {
        EquipWepon.GetComponent<ItemStatus>().ChangeFlg(flg);
    }

    /// <summary>
    /// Shows the sprite named after item id in box num, stopping at the first match. Nothing
    /// changes if no sprite matches.
    /// </summary>
    public void SetUI(int num, int id)
    {

        for (int i = 0; i < GameManager.entityItem.param.Count; i++)
        {
            if (GameManager.entityItem.param[i].id == id)
            {
                for (int j = 0; j < UISprite.Length; j++)
                {
                    if (GameManager.entityItem.param[i].name == UISprite[j].name)
                    {
                        Debug.Log(ShortcutItemBox[num]);
                        ShortcutItemBox[num].GetComponent<ShortcutZone>().ChangeUI(UISprite[j]);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the box array like Start, fetching any reference that is still null so it can run
    /// before Start. Fetching the Player here also calls SetAnimator.
    /// </summary>
    public void SetShortcutItemBox()
    {
        ShortcutItemBox = new GameObject[6];
        for (int i = 0; i < ShortcutItemBox.Length; i++)
        {
            string num = (i + 1).ToString();
            if (shortcutManager == null)
            {
                shortcutManager = GameObject.FindWithTag("Shortcut").gameObject.GetComponent<ShortcutManager>();
            }
            if (player == null)
            {
                player = gameObject.GetComponent<Player>();
                player.SetAnimator();
            }
            if (specialAbility == null)
            {
                specialAbility = gameObject.GetComponent<SpecialAbility>();
            }
            ShortcutItemBox[i] = (shortcutManager.gameObject.transform.FindChild(num).transform.FindChild("Box" + num)).gameObject;

        }
    }
    /// <summary>
    /// Index of the selected slot, as ShortcutManager reports it.
    /// </summary>
    public int GetShortcutNum()
    {
        return shortcutManager.GetShortcutNum();
    }

}
