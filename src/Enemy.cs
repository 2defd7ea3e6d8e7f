/*
 * Holds one enemy's health and damage and handles hits and death. Start looks its stats up in
 * GameManager.entityMonster by object name. Bullet triggers and player contact during the player's
 * animation reduce life and update the HP display through GameManager. Below 30 life each melee
 * hit rolls var, and var 3 sets runFlg, which AI reads to flee. Death frees the body parts to
 * physics, destroys the object after two seconds and may drop an item depending on difficulty.
 * Zombie-named enemies play a random clip every few seconds.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	
	/// <summary>
	/// Used as a knockback force along forward; the negative default pushes the enemy backward.
	/// </summary>
	public float speed = -290000;
	public float limitDistance = -10;

	public GameObject[] dropItem;
	public GameObject[] bodyParts;

	private int life;
	private int damage;
	private int id;
	private bool deathFlg;
	private Animator animator;
	private AudioSource audioSource;
	private float audioTime;
	private float randAudio;
	private bool isZombie;
	public AudioClip[] audioclips;


	public Rigidbody rb;
	public float time;
	public bool flg;
    public bool run;
	public bool runFlg;
    public Transform player;
	private Vector3 playerPos;
    public Transform target;
	
	public int var;
	public bool delete;
	
	
	// Use this for initialization
	void Start () {
		delete = false;
		target = GameObject.FindGameObjectWithTag("Target").transform;
		var = 0;
		player = GameObject.FindGameObjectWithTag("Player").transform;
		run = false;

		rb = GetComponent<Rigidbody>();

		name = gameObject.transform.name;

		// Every matching entry overwrites the previous, so the last match wins; with no match
		// life, id and damage stay 0.
		for (int i = 0; i < GameManager.entityMonster.param.Count; i++) {
			if(GameManager.entityMonster.param[i].name == name){
				// Health is scaled by difficulty, e.g. hp 100 with a ratio of 1.5 gives 150.
				life = (int)(GameManager.entityMonster.param[i].hp * GameManager.enemyDifficultRatio);
                id = GameManager.entityMonster.param[i].id;
				damage = GameManager.entityMonster.param[i].damage;
				
			}
		}

		
		animator = GetComponent<Animator>();
		audioSource = GetComponent<AudioSource>();
		deathFlg = false;
		runFlg = false;
		audioTime = 0;
		randAudio = UnityEngine.Random.RandomRange (1, 10);
		// Only objects with exactly one of these two names play ambient clips.
		if (gameObject.name == "ゾンビ" || gameObject.name == "ゾンビ(銃)") {
			isZombie = true;
		} else {
			isZombie = false;
		}



	}
	
	// Update is called once per frame
	void Update () {
		audioTime += Time.deltaTime;

		// randAudio comes from the integer overload, 1 to 9, so clips play after about 6 to 14
		// seconds.
		if (isZombie && audioTime > 5 + randAudio) {
			// Picks index 0 or 1, so audioclips needs at least two entries.
			int rand = UnityEngine.Random.RandomRange(0, 2);
			audioSource.PlayOneShot (audioclips [rand]);
			audioTime = 0;
			randAudio = UnityEngine.Random.RandomRange(1, 10);
		}

		// runFlg is cleared only in Start and on a bullet kill, so once var hits 3 the enemy keeps
		// fleeing.
		if (var == 3) {
			runFlg = true;
		}


		// flg opens a half-second window after a melee hit; OnDamage ignores hits until time
		// returns to 0.
		if (flg) {
			time += Time.deltaTime;
		}

		if (time >= 0.5) {
			flg = false;
			time = 0;
		}

	}
	
	void OnDamage(Collision col) {
		if(time == 0){
			flg = true;
			Sound2.main.PlaySound(2);
			rb.AddForce(transform.forward * speed);

			Debug.Log(col.transform.name);
			// Damage is the weapon's value plus the player's power bonus.
			life -= col.gameObject.GetComponent<ItemStatus>().GetDamage() + Player.RandomState.power;
			if (life < 30) {
				// Each hit below 30 life rerolls 0 to 5, a one-in-six chance of 3 and fleeing.
				var = UnityEngine.Random.Range (0, 6);
			}

			if(life <1){
				Death ();
			}
			GameManager.DisplayEnemyHP(id,life);
		}
	}
	
	void OnDamage(GameObject obj) {
		if(time == 0){
			flg = true;
			Sound2.main.PlaySound(2);
			rb.AddForce(transform.forward * speed);
			
			// Same as the Collision overload but takes the weapon object directly; this is the
			// path used from OnTriggerEnter.
			life -= obj.GetComponent<ItemStatus>().GetDamage() + Player.RandomState.power;
			if (life < 30) {
				var = UnityEngine.Random.Range (0, 6);
			}

			if(life <1){
				Death ();
			}
			GameManager.DisplayEnemyHP(id,life);
		}
	}

	void BulletDamage(Collider col){
		// Bullet hits have no half-second window and no knockback.
		life -= col.gameObject.GetComponent<Bullet> ().damage;

		if(life <1){
			runFlg = false;
			Death ();
		}
        GameManager.DisplayEnemyHP(id, life);


	}
	
	void OnTriggerEnter(Collider col) {
        
		if (col.gameObject.tag == "Bullet" && !deathFlg) {
            BulletDamage(col);
		}
        // Melee counts only while the player is animating and the previous hit's window has
        // closed.
        if (col.gameObject.tag == "Player"  && !flg && !deathFlg && col.gameObject.GetComponent<Player>().isAnimation())
        {
			Debug.Log(col.gameObject.GetComponent<PlayerItemBox> ().GetEquipWeapon() + "lllllllllllllllllllllll");
			OnDamage(col.gameObject.GetComponent<PlayerItemBox> ().GetEquipWeapon());
			
		}


	}
	
	void Death() {
		deathFlg = true;
		// Turning off the animator lets the body parts, which get colliders and rigidbodies below,
		// fall loose.
		animator.enabled = false;
		for(int i = 0; i < bodyParts.Length; i++) {
			BoxCollider coll = bodyParts[i].gameObject.AddComponent<BoxCollider> ();
			coll.size = new Vector3 (0.005f, 0.005f, 0.005f);
			Rigidbody rb = bodyParts[i].gameObject.AddComponent<Rigidbody> ();
			
			Vector3 v_force = new Vector3 (0, 2.5f, 0);
			rb.AddForce (v_force);
		}
		Destroy (this.gameObject, 2f);
		int rand;
		// rand 0 means a drop: easy always drops, normal 1 in 4, hard 1 in 7 by the exclusive
		// integer upper bound.
		switch (GameManager.difficult) {
		case GameManager.Difficult.easy:
			rand = 0;
			break;
		case GameManager.Difficult.normal:
			rand = UnityEngine.Random.RandomRange(0,4);
			break;
		case GameManager.Difficult.hard:
			rand = UnityEngine.Random.RandomRange(0,7);
			break;
		default:
			rand = 0;
			break;
		}
		
		if (rand == 0) {

			int num = UnityEngine.Random.RandomRange (0, dropItem.Length);
			
			// A null slot in dropItem produces no drop.
			if(dropItem[num] != null){
				var clone = Instantiate(dropItem[num], transform.position, Quaternion.identity) as GameObject;
				// Keeps the prefab's name instead of the "(Clone)" suffix, as the name is used for
				// lookups such as Enemy's own stats.
				clone.name = dropItem[num].name;
			}
		}
	}

	public int GetDamage(){
		return damage;
	}

	public bool GetRunFlg(){
		return runFlg;
	}

	public bool GetDeathFlg(){
		return deathFlg;
	}
	
}
