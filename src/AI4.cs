/*
 * Drives an enemy each frame using flags from the Enemy component on the same object. While Enemy
 * reports running, it backs away from the player and faces the Target object. Otherwise, outside a
 * Stalker-tagged trigger it wanders in a 3.3 s cycle of turning to a random yaw and stepping
 * forward. Inside that trigger it rolls pattern 1, which chases the player, or pattern 2, which
 * fires bullets through a shared wind-up and recovery timer pair. Trigger callbacks start pursuit,
 * cancel shots and show Attack during Collision contact, and reset everything to pattern 0 on
 * leaving the Stalker trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class AI4 : MonoBehaviour
{
    public float speed = 0.8f;
    public float limitDistance = -10f;
    public bool delete;
    public float deletetime;
    /// <summary>
    /// Target yaw in degrees for the wander turn. roate sets it, and the reset value 361 is
    /// replaced before it is read again.
    /// </summary>
    public int var;
    public float stalkertime;
    public float runtime;
    public bool flg;
    public bool move;
    public Vector3 moves;
    public Rigidbody rb;
    public bool Stalker;
    public bool stalkerflg;
    public Transform player;
    public bool attackflg;
    public float rotmax;
    public Transform target;
    Animator animator;   
    public bool gun;
    public bool rondom;
    /// <summary>
    /// 0 means no choice yet, 1 chases and 2 shoots. Rondom picks the value, and leaving the
    /// Stalker trigger sets it back to 0.
    /// </summary>
    public int pattern;  
    public GameObject bullet; 
    public Transform spawn; 
    public bool shoot;
    public bool shootflg;
    public GameObject muzzle;
    public GameObject Spawn;
    public float speed1 = 100;
    /// <summary>
    /// Wind-up timer. A shot fires at 1.3 s, and pattern 1 and Collision contact keep zeroing it.
    /// </summary>
    public float shoottime;
    public bool pattern1;
    public bool pattern2;
    public float pattern1time;
    public float pattern2time;
    /// <summary>
    /// Recovery timer after each shot. At 0.7 s it sets shoot again so the next wind-up can start.
    /// </summary>
    public float Motiontime;
    public bool motion;
    public bool roop;
    public float walktime;
    public GameObject Attack;
    /// <summary>
    /// Seconds spent inside the Stalker trigger, used to reroll the pattern shortly after entry.
    /// </summary>
    public float Rondomtime;
    Enemy enemy;


    // Start is called before the first frame update
    void Start()
    {
        // Both tag lookups dereference their result, so the scene needs a Target-tagged and a
        // Player-tagged object.
        target = GameObject.FindGameObjectWithTag("Target").transform;
        this.animator = GetComponent<Animator>();
        attackflg = false;
        flg = false;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        delete = false;
        deletetime = 0;
        rb = GetComponent<Rigidbody>();
        runtime = 0;
        move = false;
        var = 361;
        Stalker = false;
        stalkerflg = false;
        stalkertime = 0;
        pattern = 0;
        shootflg = false;
        shoot = false;
        shoottime = 0;
        gun = false;
        pattern1time = 0;
        pattern2time = 0;
        Motiontime = 0;
        roop = false;
        walktime = 0;
        motion = false;
        pattern1 = false;
        pattern2 = false;
        Rondomtime = 0;
        enemy= gameObject.GetComponent<Enemy>();

    }

    // Update is called once per frame
    void Update()
    {
        // This runs even while dead or running, so Attack stays hidden whenever Enemy is flagged
        // for deletion.
        if (enemy.delete) 
        {
            Attack.SetActive(false);
        }

        // Retreat moves along the flattened direction away from the player. With the default
        // limitDistance of -10, the check passes at every distance because a squared magnitude is
        // never negative.
        if (enemy.GetRunFlg()) 
        {
            Vector3 playerPos = player.position;     
            Vector3 pos = playerPos - transform.position; 
            float distance = pos.sqrMagnitude;        
            pos = pos.normalized;            
            pos.y = 0.0f;                
            animator.Play("walk");
            if (distance >= limitDistance)          
            {
                transform.position -= pos * speed * Time.deltaTime;
            }
            transform.LookAt(target);
        }
        // All AI below is skipped while Enemy reports death or running.
        if (enemy.GetDeathFlg() == false && enemy.GetRunFlg()==false)
        {          
            if(pattern==1)
            {
                if (Stalker)
                {
                    animator.SetBool("Shoot", false);
                }
            }
            // Entering the Stalker trigger leaves pattern at 0 until this call picks 1 or 2.
            if (pattern == 0)
            {
                if (Stalker)
                {
                    Rondom();
                }
            }
            
            if (pattern == 0)
            {
                animator.SetBool("Shoot", false);
                animator.SetBool("Attack", false);
            }
            // shoot arms shootflg, and shootflg then adds time only inside the Stalker trigger. At
            // 1.3 s a bullet fires and motion starts, and 0.7 s later shoot is set again, so
            // pattern 2 fires about every 2 s.
            if (shootflg)
            {
                if (Stalker)
                {
                    shoottime += Time.deltaTime;
                    shoot = false;
                }

            }
                   
            if (shoot)
            {
                shootflg = true;

            }
            if (shoottime >= 1.3f)
            {
                Shoot();
                shootflg = false;
                motion = true;
                shoot = false;
                shoottime = 0;


            }
            if (motion)
            {
                shootflg = false;
                shoot = false;
                Motiontime += Time.deltaTime;
            }
            if (Motiontime >= 0.7f)
            {

                shoot = true;
                motion = false;
                Motiontime = 0;
            }
 
            // Rondomtime grows only inside the Stalker trigger. This reroll runs only on frames
            // where it falls between 0.1 and 0.112 s, replacing the pattern picked on entry.
            if (Rondomtime>=0.1f&& Rondomtime<=0.112f)
            {
                Rondom();
            }
            // Once delete is true, deletetime counts up and the object is destroyed after 4 s.
            if (delete)
            {
                deletetime += Time.deltaTime;
            }
            if (deletetime >= 4)
            {
                Destroy(this.gameObject);
            }

            if (Stalker)
            {
                Rondomtime += Time.deltaTime;
                Vector3 playerPos = player.position;     // プレイヤーのPosition(位置)を取得
                Vector3 pos = playerPos - transform.position; // プレイヤーと自分の座標の差分を計算
                float distance = pos.sqrMagnitude;        // 差分ベクトルの2乗（位置が離れているかを調べるのに使う）
                pos = pos.normalized;   // 差分ベクトルから移動ベクトルを作成する
                pos.y = 0.0f;                // y軸の移動を消す。
                if (pattern == 1)
                {


                    // Pattern 1 hides Spawn and zeroes shoottime every frame, so no shot fires
                    // while chasing.
                    Spawn.SetActive(false);
                    shoottime = 0;
                    if (distance >= limitDistance)             // 計算した2乗の距離を使って距離を比較
                    {                                           // 一定値以上離れていたら
                        transform.position += pos * speed * Time.deltaTime; // 座標を移動する
                    }


                }
                if (pattern == 2)
                {
                    // Pattern 2 stands still and keeps shoot set, which feeds the shot cycle on
                    // the next frame.
                    shoot = true;
                    animator.SetBool("Shoot", true);

                }
                transform.rotation = Quaternion.LookRotation(pos); // プレイヤーの方へ向くように回転を設定する       
            }
            // runtime drives the wander cycle: face the picked yaw from 0.2 to 0.5 s, then step
            // 0.02 units forward per frame from 0.6 to 3.0 s. At 3.3 s everything resets and a new
            // yaw is picked, and because the step is per frame, the distance covered depends on
            // frame rate.
            if (Stalker == false)
            {
                if (attackflg == false)
                {
                    if (move == false)
                    {
                        move = true;
                        roate();
                        flg = true;
                    }
                    if (flg)
                    {
                        runtime += Time.deltaTime;
                        if (runtime >= 0.2f && runtime <= 0.5f)
                        {
                            transform.rotation = Quaternion.Euler(0, var, 0);
                        }
                        if (runtime >= 0.6f && runtime <= 3.0f)
                        {
                            transform.Translate(0, 0, 0.02f);
                        }
                        if (runtime >= 3.3f)
                        {
                            var = 361;
                            move = false;
                            runtime = 0;
                            flg = false;
                        }
                    }
                }
            }

        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Stalker")
        {
            if (pattern == 2)
            {
                animator.SetBool("Shoot", true);

            }
        }
        // Each physics step in a Collision trigger clears the whole shot cycle and keeps Attack
        // shown.
        if (col.gameObject.tag == "Collision")
        {
            shootflg = false;
            shoot = false;
            shoottime = 0;
            motion = false;
            Motiontime = 0;
            Attack.SetActive(true);
        }

    }

    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag == "Bullet")
        {
        }
        // This only sets Stalker. The pattern is chosen on a later Update because it is still 0.
        if (col.gameObject.tag == "Stalker")
        {
            Stalker = true;
        }
        if (col.gameObject.tag == "Collision")
        {
            shoottime = 0;
            animator.SetBool("Attack", true);
            motion = false;
            Motiontime = 0;
            shoot = false;
            if (animator.GetBool("Shoot"))
            {
                animator.SetBool("Attack", true);

            }
        }


    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Stalker")
        {
            motion = false;
            Motiontime = 0;
            roop = false;
            shoottime = 0;
            Stalker = false;
            pattern = 0;
            gun = false;
            shoot = false;
            Spawn.SetActive(true);
            Rondomtime = 0;
            if (animator.GetBool("Shoot"))
            {
                animator.SetBool("Shoot", false);
            }
        }
        // Leaving Collision hides Attack and turns off the Attack animation.
        if (col.gameObject.tag == "Collision")
        {

            Attack.SetActive(false);
            shoottime = 0;
            animator.SetBool("Attack", false);
        }
    }

    void roate()
    {
        // Integer Range excludes the maximum, so the yaw runs from -360 to 359.
        var = Random.Range(-360, 360);
    }
    void Rondom()
    {
        // Yields 1 or 2, never 3.
        pattern = Random.Range(1, 3);
    }
    void Shoot()
    {
        // Spawns at the muzzle pose and pushes along the bullet's forward axis. With the default
        // speed1 of 100, the force is 500.
        GameObject bolt = Instantiate(bullet, muzzle.transform.position, muzzle.transform.rotation) as GameObject;

        Vector3 force;

        force = bolt.transform.forward * speed1 * 5;
        bolt.GetComponent<Rigidbody>().AddForce(force);
    }
}
