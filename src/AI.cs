/*
 * Moves one enemy each frame using state read from the Enemy component on the same object. When
 * Enemy reports its run flag, the enemy walks away from the player and faces the object tagged
 * "Target". Otherwise, while alive, it either chases the player or wanders. It chases after a
 * "Stalker" trigger is touched. It wanders by picking a random yaw, turning to it, walking forward
 * and repeating every 3.3 seconds. Contact with a "Collision" trigger shows the Attack object and
 * plays the attack animation. Leaving that trigger starts a one-second pause before chasing
 * resumes.
 */
using UnityEngine;
using UnityEngine.UI;


public class AI : MonoBehaviour {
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

    public Transform target1;
    Enemy enemy;
    public GameObject Attack;

    public float speed = 0.8f;
    public float limitDistance = -10;

    void Start() {
        animator = GetComponent<Animator> ();
        attackflg = false;
        flg = false;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        rb = GetComponent<Rigidbody>();

        runtime = 0;
        move = false;
        var = 361;
        Stalker = false;
        stalkerflg = false;
        stalkertime = 0;
        target = GameObject.FindGameObjectWithTag("Target").transform;
        enemy = gameObject.GetComponent<Enemy>();
    }

    void Update() {

        // Set by Enemy; keeps the hit volume hidden once the enemy is marked for deletion.
        if (enemy.delete) {
            Attack.SetActive(false);
        }
        if (enemy.GetRunFlg()) {
            Vector3 targetpos = player.position;
            Vector3 dir = targetpos - transform.position;
            float distance = dir.sqrMagnitude;
            // The normalized vector loses its vertical part afterwards, so a height difference
            // shortens it and slows the horizontal step below speed.
            dir = dir.normalized;
            dir.y = 0;
            animator.Play ("walk");
            // The squared distance is never negative, so with the default limitDistance of -10
            // this test always passes.
            if( distance >= limitDistance ) {
                // Subtracting the direction moves the enemy directly away from the player, at
                // speed units per second.
                transform.position = transform.position - dir * speed* Time.deltaTime;
            }
            // Faces the Target object rather than the direction of travel.
            transform.LookAt (target);
        }

        if (!enemy.GetDeathFlg () && !enemy.GetRunFlg ()) {
            // stalkerflg is set when the enemy leaves a "Collision" trigger; chasing below is
            // skipped until one second has built up here.
            if (stalkerflg) {
                stalkertime += Time.deltaTime;
            }
            if (stalkertime >= 1) {
                stalkerflg = false;
                stalkertime = 0;
            }

            if(Stalker == true && stalkerflg == false){

                Vector3 targetpos = player.position;
                Vector3 dir = targetpos - transform.position;
                float distance = dir.sqrMagnitude;
                dir = dir.normalized;
                dir.y = 0;
                if ( distance >= limitDistance ) {
                    // Adding the direction moves toward the player, unlike the fleeing branch
                    // above.
                    transform.position = transform.position + dir * speed* Time.deltaTime;
                }
                Quaternion rot = Quaternion.LookRotation(dir);
                transform.rotation = rot;
            }

            // attackflg is set only in Start here, so wandering depends on Stalker alone.
            if (Stalker == false && attackflg == false) {
                if (move == false) {
                    move = true;
                    // Runs once per wander cycle: move stays true until runtime reaches 3.3 and
                    // resets it.
                    roate ();
                    flg = true;
                }

                if (flg == true) {
                    runtime += Time.deltaTime;

                    // Wander timeline: turn to the chosen yaw between 0.2 and 0.5 s, then walk
                    // from 0.6 to 3 s, then restart at 3.3 s.
                    if (runtime >= 0.2f && runtime <= 0.5f) {
                        transform.rotation = Quaternion.Euler (0, var, 0);
                    }
                    if (runtime >= 0.6f && runtime <= 3) {
                        // A fixed 0.015 units per frame along local forward, not scaled by frame
                        // time.
                        transform.Translate (0, 0, 0.015f);
                    }
                    if (runtime >= 3.3f) {
                        var = 361;
                        move = false;
                        runtime = 0f;
                        flg = false;

                    }
                }

            }
        }
    }

    void OnTriggerStay(Collider col) {
        if (col.gameObject.tag == "Stalker") {
            Stalker = true;
        }
        if (col.gameObject.tag == "Collision") {
            // Repeats on every physics step while overlapping, so the attack animation restarts
            // for as long as contact lasts.
            Attack.SetActive(true);
            animator.Play("Attack");
        }
    }

    void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == "Stalker") {
            Stalker = true;
        }
        if (col.gameObject.tag == "Collision") {
            // Entering attack range stops the chase so the enemy stays put while attacking.
            Stalker = false;
            animator.Play("Attack");
        }
    }

    void OnTriggerExit(Collider col) {
        if (col.gameObject.tag == "Stalker") {
            Stalker = false;
        }
        if (col.gameObject.tag == "Collision") {
            Attack.SetActive(false);
            Stalker = false;
            // Starts the one-second cooldown counted in Update.
            stalkerflg = true;
        }
    }

    void roate() {
        // The integer overload excludes the maximum, giving a yaw from -360 to 359 degrees.
        var = Random.Range (-360, 360);
    }
}
