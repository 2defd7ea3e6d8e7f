/*
 * Controls an enemy that never moves its own position. Outside a Stalker-tagged trigger it repeats
 * a 2 s cycle: turn to a random yaw, roll a pattern from 1 to 4, and fire one bullet from spawn.
 * Inside that trigger it faces the player and fires from muzzle on a wind-up and recovery timer.
 * The pattern only sets speed, which Shoot2 uses as launch force. A Bullet hit schedules
 * destruction after 4 s, and AttackArea contact shows Attack and holds off muzzle shots.
 */
using UnityEngine;
using UnityEngine.UI;

public class AI5 : MonoBehaviour
{

    /// <summary>
    /// This is not a movement speed here. Shoot2 multiplies it by 5 as launch force, and patterns 1
    /// to 4 overwrite it.
    /// </summary>
    public float speed = 0.8f;
    public float limitDistance = -10f;
    public bool delete;
    public float deletetime;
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
    public int pattern;
    public GameObject bullet;
    public Transform spawn;
    public bool shoot;
    public bool shootflg;
    public GameObject muzzle;  
    public float speed1=100;
    /// <summary>
    /// Wind-up timer for muzzle shots. It counts whenever shootflg is set, with no Stalker check.
    /// </summary>
    public float shoottime;
    public float pattern1time;
    public float pattern2time;
    public float Motiontime ;
    public bool motion;
    public bool roop;
    public float walktime ;

    public GameObject attack1;

    public GameObject Attack;
    Enemy enemy;

    // Start is called before the first frame update
    void Start()
    {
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
        // Attack starts hidden and is shown only during AttackArea contact.
        Attack.SetActive(false);
        enemy = gameObject.GetComponent<Enemy>();
    }

    // Update is called once per frame
    void Update()
    {
        if (enemy.delete)
        {
            Attack.SetActive(false);
        }
        // Clears the Shoot animation whenever no pattern is active, for example after AttackArea
        // contact has reset pattern to 0.
        if (pattern == 0)
        {
            if (animator.GetBool("Shoot"))
            {
                animator.SetBool("Shoot", false);

            }
        }


       
        // Patterns 1–4 only change speed, and speed keeps its value after pattern returns to 0.
        // The shot timer below runs whatever the pattern.
        if (pattern == 1)
        {
          
            speed = 50;
        }
        else if (pattern == 2)
        {
            speed = 111;

        }
        else if(pattern==3)
        {
           
            speed = 75;
        }
        else if (pattern == 4)
        {
            speed = 91;
        }
        // shoot arms shootflg, 1.2 s of wind-up fires a muzzle bullet, and 0.8 s of recovery sets
        // shoot again. Inside the Stalker trigger shoot is also set every frame, so shots repeat
        // about every 2 s.
        if (shootflg)
        {
            shoottime += Time.deltaTime;
            shoot = false;
        }

        if (shoot)
        {
            shootflg = true;

        }
        if (shoottime >= 1.2f)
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
        if (Motiontime >= 0.8f)
        {

            shoot = true;
            motion = false;
            Motiontime = 0;
        }
        if (delete)
        {
            deletetime += Time.deltaTime;
        }
        if (deletetime >= 4)
        {
            Destroy(this.gameObject);
        }
        // Pursuit only turns toward the player on the flat plane and keeps the shot cycle and
        // Shoot animation running.
        if (Stalker)
        {

            Vector3 playerPos = player.position;     // プレイヤーのPosition(位置)を取得
            Vector3 pos = playerPos - transform.position; // プレイヤーと自分の座標の差分を計算
            float distance = pos.sqrMagnitude;        // 差分ベクトルの2乗（位置が離れているかを調べるのに使う）
            pos = pos.normalized;   // 差分ベクトルから移動ベクトルを作成する
            pos.y = 0.0f; 
            shoot = true;
            animator.SetBool("Shoot", true);
            transform.rotation = Quaternion.LookRotation(pos); // プレイヤーの方へ向くように回転を設定する       
        }
        // Wander cycle: face a random yaw from 0.2 to 0.5 s, reroll the pattern between 0.6 and
        // 0.615 s, and at 2.0 s fire from spawn and reset. For example, pattern 2 gives speed 111
        // and a force of 555. If no frame lands in the reroll span, the previous speed is kept.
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
                    if (runtime >= 0.6f&&runtime<=0.615f)
                    {
                        Rondom();
                    }
                    if (runtime >= 0.7f && runtime <= 0.712f)
                    {

                    }
                    if (runtime >= 2.0f)
                    {
                        Shoot2();
                        var = 361;
                        move = false;
                        runtime = 0;
                        flg = false;
                    }
                }
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Stalker")
        {
        }

        // Each physics step in AttackArea zeroes the shot timers, holding off muzzle shots;
        // shootflg is left unchanged.
        if (col.gameObject.tag == "AttackArea")
        {
            shoot = false;
            motion = false;
            Motiontime = 0;
            shoottime = 0;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Bullet")
        {
            delete = true;
        }   
        // Entering pursuit restarts the wind-up from zero.
        if (col.gameObject.tag == "Stalker")
        {
            shoottime = 0;
            Stalker = true;
        }
        // If the Shoot animation is on, contact also drops pattern to 0 and cancels the pending
        // shot.
        if (col.gameObject.tag == "AttackArea")
        {
            Attack.SetActive(true);
            animator.SetBool("Attack", true);
            if (animator.GetBool("Shoot"))
            {
                shoottime = 0;
                pattern = 0;
                motion = false;
                Motiontime = 0;
                shoot = false;
                animator.SetBool("Attack", true);
            }
        }
      

    }
    void OnTriggerExit(Collider col)
    {
        // Leaving the Stalker trigger zeroes the shot timers, pattern and runtime, so the current
        // wander cycle restarts its timing from 0.
        if (col.gameObject.tag == "Stalker")
        {
            Motiontime = 0;
            motion = false;
            shootflg = false;
            runtime = 0;
            roop = false;
            shoottime = 0;
            Stalker = false;
            pattern = 0;
            gun = false;
            shoot = false;
            if (animator.GetBool("Shoot"))
            {
                animator.SetBool("Shoot", false);


            }
        }
        if (col.gameObject.tag == "AttackArea")
        {

            Attack.SetActive(false);
            shoottime = 0;
            animator.SetBool("Attack", false);
        }
    }

    void roate()
    {
        var = Random.Range(-360, 360);
    }
    void Rondom()
    {
        // Yields 1 to 4, because the upper bound 5 is excluded.
        pattern = Random.Range(1, 5);
    }
    void Shoot()
    {
        GameObject bolt = Instantiate(bullet, muzzle.transform.position, muzzle.transform.rotation) as GameObject;

        Vector3 force;

        force = bolt.transform.forward * speed1 * 5;
        bolt.GetComponent<Rigidbody>().AddForce(force);
    }
    void Shoot2()
    {
        // Fires from spawn with a force of speed times 5, so it follows the last pattern rolled.
        GameObject bolt = Instantiate(bullet, spawn.transform.position, spawn.transform.rotation) as GameObject;

        Vector3 force;

        force = bolt.transform.forward * speed * 5;
        bolt.GetComponent<Rigidbody>().AddForce(force);
    }
}
