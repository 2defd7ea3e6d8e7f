/*
 * Holds one item's stats, loaded by matching its id against GameManager.entityItem.param, plus a
 * RandamItemState with a rolled quality bonus and, for the two guns, a bullet count. Start and
 * Init run the same loading. Init sets initFlg so a later Start skips, and SetRandomState sets
 * isInitRandamState so neither of them rolls a new state over a copied one. The random state also
 * adds quality and bullet suffixes to gameObject.name, which the shortcut text shows. Callers must
 * create the state with MakeRandamItemState before SetRandomState, since Set writes into the
 * existing object.
 */
using UnityEngine;

public class ItemStatus : MonoBehaviour {
    public int id;
    private string name;
    private int damage;
    private float attackSpeed;
    private int heal;
    private int zombieHeal;
    private bool initFlg = false;
    private bool heavyAttackFlg = false;
    /// <summary>
    /// Set by SetRandomState. While true, loading keeps the copied state instead of rolling a new
    /// one.
    /// </summary>
    private bool isInitRandamState = false;

    RandamItemState randItemState;

    /// <summary>
    /// Per-instance rolled modifiers, passed between item objects and ShortcutManager's slot array.
    /// </summary>
    public class RandamItemState
    {
        public string qualityName;
        public int damage;
        public int heal;
        public int remainingBullets;
        public string remainingBulletsStr;

        public void Init()
        {
            // The int overload excludes the maximum, so value runs from -3 to 3. For example, 2
            // gives " +2" and +10 damage and heal, and -1 gives " -1" and -5 to each.
            int value = Random.RandomRange(-3, 4);
            if(value > 0)
            {
                qualityName = " +" + value.ToString();
            }else if(value == 0)
            {
                qualityName=string.Empty;
            }else if (value < 0)
            {
                qualityName = " " + value.ToString();
            }
            damage = value * 5;
            heal = value * 5;
            
        }

        /// <summary>
        /// Copies field by field into this instance, so the receiver keeps its own object rather
        /// than sharing rand.
        /// </summary>
        public void Set(RandamItemState rand)
        {
            qualityName = rand.qualityName;
            damage = rand.damage;
            heal = rand.heal;
            Debug.Log(remainingBullets);
            Debug.Log(rand.remainingBullets);
            remainingBullets = rand.remainingBullets;
            remainingBulletsStr = rand.remainingBulletsStr;
        }

        public void SetBullet(int i)
        {
            remainingBullets = i;
            // For example, 6 gives "(6)", the suffix appended to the item's name.
            remainingBulletsStr = "("+remainingBullets.ToString() + ")";
            Debug.Log(remainingBulletsStr);
        }

    }

    // Use this for initialization
    void Start()
    {
        
        // Skipped when Init has already run. Equip calls Init on a fresh instance before Unity
        // calls its Start.
        if (!initFlg)
        {
            for (int i = 0; i < GameManager.entityItem.param.Count; i++)
            {
                if (GameManager.entityItem.param[i].id == id)
                {
                    this.name = GameManager.entityItem.param[i].name;
                }
                if (GameManager.entityItem.param[i].id == id)
                {
                    this.name = GameManager.entityItem.param[i].name;
                    id = GameManager.entityItem.param[i].id;
                    if (this.gameObject.tag == "Weapon")
                    {
                        damage = GameManager.entityItem.param[i].damage;
                        attackSpeed = GameManager.entityItem.param[i].attack_speed;
                    }
                    if (this.gameObject.tag == "Cure")
                    {
                        heal = GameManager.entityItem.param[i].heal;
                        zombieHeal = GameManager.entityItem.param[i].zombieheal;
                    }
                    // Torches, and items whose state was already copied in, keep randItemState as
                    // it is.
                    if (!isInitRandamState && this.gameObject.name != "たいまつ")
                    {
                        randItemState = new RandamItemState();
                        randItemState.Init();
                        // ConfigState runs before SetBullet, so the bullet suffix is still null at
                        // that point. The line below rebuilds the name for the two guns from name,
                        // bullets and quality.
                        ConfigState();
                        if(name == "ハンドガン" || name == "マグナム")
                        {
                            // Starting bullets come from the table's variation field, cast to int.
                            randItemState.SetBullet((int)GameManager.entityItem.param[i].variation);
                            this.gameObject.name = name + randItemState.remainingBulletsStr + randItemState.qualityName;
                            Debug.Log(gameObject.name);
                        }
                    }
                }
            }
            
        }
    }

    // Update is called once per frame
    void Update () {
        
	}


    public int GetDamage()
    {
        // A torch gets no random state, so it deals its table damage alone.
        if (randItemState == null)
            return damage;
        if (heavyAttackFlg)
        {
            // For example, damage 20 with a bonus of 5 gives 25 * 1.5 = 37.5, truncated to 37.
            return (int)((damage+randItemState.damage) *1.5f);
        }
        return damage+randItemState.damage;
    }

    /// <summary>
    /// Indexes the table by id-1, so it assumes row order follows ids. The result adds the player's
    /// random attack speed and also overwrites the cached attackSpeed field.
    /// </summary>
    public float GetAttackSpeed()
    {
        //近接攻撃時は武器1～3を次に持っても初期化する
        attackSpeed = GameManager.entityItem.param[id-1].attack_speed + Player.RandomState.attackSpeed;
        return attackSpeed;
    }

    public int GetHeal()
    {
        // Item id 1 heals 0 whatever its stats are.
        if (id == 1) return 0;
        return heal + randItemState.heal;
    }

    /// <summary>
    /// Zombie heal also takes the state's heal bonus, so randItemState must exist.
    /// </summary>
    public int GetZombieHeal()
    {
        return zombieHeal + randItemState.heal;
    }

    public void ChangeFlg(bool flg)
    {
        heavyAttackFlg = flg;
    }
    public void MakeRandamItemState()
    {
        randItemState = new RandamItemState();
    }
    public void ConfigState()
    {
        // Appends to the current name, so each call adds another suffix. Ids 4 and 5 also get the
        // bullet string.
        if(id==4||id==5)
            gameObject.name += randItemState.remainingBulletsStr + randItemState.qualityName;
        else
            gameObject.name += randItemState.qualityName;
    }
    public RandamItemState GetRandomState()
    {
        if (randItemState == null)
            return null;
        return randItemState;
    }
    /// <summary>
    /// randItemState must already exist, because Set copies into it rather than replacing it.
    /// </summary>
    public void SetRandomState(RandamItemState itemStatus)
    {
        Debug.Log(itemStatus.remainingBullets);
        randItemState.Set(itemStatus);
        isInitRandamState = true;
    }
    public int GetRemainingBullets()
    {
        return randItemState.remainingBullets;
    }
    /// <summary>
    /// Removes one bullet whatever num is. num is the shortcut slot whose stored state is replaced
    /// by this item's state object. The name and shortcut text are rebuilt, for example name +
    /// "(5)" + " +2".
    /// </summary>
    public void DecrementRemainingBullets(int num)
    {
        randItemState.remainingBullets--;
        randItemState.remainingBulletsStr = "("+randItemState.remainingBullets.ToString()+")";
        gameObject.name = name + randItemState.remainingBulletsStr + randItemState.qualityName;
        ShortcutManager.ChangeItemText(gameObject.name);
        ShortcutManager.ShortcutRandamItemStatus[num] = randItemState;
    }

    public RandamItemState getRandamState()
    {
        if (randItemState == null)
            return null;
        return randItemState;
    }

    /// <summary>
    /// Same loading as Start but unconditional. It sets initFlg so the object's later Start does
    /// nothing.
    /// </summary>
    public void Init()
    {
        initFlg = true;
        Debug.Log(initFlg + "jjjjjjjjjjjjjjjjjjjjjjjj");

        for (int i = 0; i < GameManager.entityItem.param.Count; i++)
        {
            if (GameManager.entityItem.param[i].id == id)
            {
                name = GameManager.entityItem.param[i].name;
                id = GameManager.entityItem.param[i].id;
                if (this.gameObject.tag == "Weapon")
                {
                    damage = GameManager.entityItem.param[i].damage;
                    attackSpeed = GameManager.entityItem.param[i].attack_speed;
                }
                if (this.gameObject.tag == "Cure")
                {
                    heal = GameManager.entityItem.param[i].heal;
                    zombieHeal = GameManager.entityItem.param[i].zombieheal;
                }
                if (!isInitRandamState && this.gameObject.name != "たいまつ")
                {
                    randItemState = new RandamItemState();
                    randItemState.Init();
                    ConfigState();
                    if (name == "ハンドガン" || name == "マグナム")
                    {
                        randItemState.SetBullet((int)GameManager.entityItem.param[i].variation);
                        this.gameObject.name = name + randItemState.remainingBulletsStr + randItemState.qualityName;
                        Debug.Log(gameObject.name);
                    }
                }
            }
        }
    }
}
