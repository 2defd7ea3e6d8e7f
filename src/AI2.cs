/*
 * Drives one enemy each frame from shared flags. When the Enemy component reports running, it
 * backs away from the player while facing the target. Otherwise, unless dead, it either faces the
 * player and fires about every two seconds while inside an EnemyShoot trigger, or wanders by
 * turning to a random angle and stepping forward in a repeating 3.3-second cycle. The trigger
 * callbacks set and clear the flags that Update reads.
 */
using UnityEngine;

public class AI2 : MonoBehaviour {

	public bool delete;		//消すかどうか
	public float deletetime;
	public int var;
	public float stalkertime;
	public float runtime;
	public bool flg;
	public bool move;
	public Vector3 moves;
	public Rigidbody rb;
	public bool Stalker;	//追いかける判定
	public bool stalkerflg;		//追いかけているかどうか
	public Transform player;	//プレイヤーの位置
	public bool attackflg;

	public float speed = 0.8f;
	public float limitDistance = -10f;
	public float rotmax;
	public float speed1 = 1.0f;

	public Transform target;
	Animator animator;

	//弾について
	public GameObject bullet;		//打つ弾の実態
	public Transform spawn;			//弾の出現位置
	public float shoottime;			//弾を打つカウント
	public bool shoot;				
	public bool shootflg;
	public bool gun;
	public GameObject muzzle;       //銃口
    Enemy enemy;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();

		attackflg = false;
		flg = false;
		target = GameObject.FindGameObjectWithTag("Target").transform;

		//追うプレイヤーを指定
		player = GameObject.FindGameObjectWithTag("Player").transform;

		delete = false;
		deletetime = 0.0f;
		rb = GetComponent<Rigidbody>();
		runtime = 0.0f;
		move = false;
		// 361 lies outside the -360 to 359 range that roate() returns, and it is written back
		// after each wander cycle.
		var = 361;
		Stalker = false;
		shootflg = false;
		shoot = false;
		shoottime = 0.0f;
		gun = false;
        enemy = this.gameObject.GetComponent<Enemy>();
	}
	
	// Update is called once per frame
	void Update () {
        
        //逃走UPされたら
        if(enemy.GetRunFlg() == true)
        {
            //逃げる
            
            //プレイヤーの方向を調べる
            Vector3 diff = player.position - transform.position;
            //プレイヤーとの距離
            float dist = diff.sqrMagnitude;
            diff.Normalize();
            //Y座標を-0.脳にすればプレイヤーによっては敵が倒れるため、0にする
            diff.y = 0.0f;
            animator.Play("walk");
            //プレイヤーが接近したとき
            if (dist >= this.limitDistance)
            {
                //敵の座標を後進させる
                transform.position -= diff * speed * Time.deltaTime;      //1秒間に1メートル*経過時間分動く

            }
            //敵の向き
            transform.LookAt(target);
        }

        //死亡と逃走UPされてないとき
        if(enemy.GetDeathFlg() == false && enemy.GetRunFlg() == false){

		// The Stalker block sets shootflg while shoot is true, and clearing shoot here means it is
		// re-armed only after a shot.
		if (shootflg)        //プレイヤーが飛び出してきたとき(近づいてきたとき)
		{
			shoottime += Time.deltaTime;
			shoot = false;
		}

		// Example: at 60 frames per second the timer passes 2.0 after about 120 frames. The shot
		// then resets the timer and sets shoot, so the Stalker block re-arms shootflg for the next
		// two-second wait.
		if (shoottime >= 2.0f)       //カウント数が2以上なら
		{
			// Shoot() spawns nothing unless gun is true, so it is set first.
			gun = true;
			Shoot();
			shootflg = false;
			shoot = true;				
			shoottime = 0.0f;
		}

		if (delete == true)	//合体したあと
		{
			deletetime += Time.deltaTime;
		}

		if (deletetime >= 4.0f)	//敵が消えるまでのカウント
		{
			Destroy(gameObject);	//ウィザードが消える時間

		}

		if(Stalker == true)		//プレイヤーが近づいてきたとき
		{
			//追跡時に使う
			Vector3 relative = player.position - transform.position;
			//距離
			float dist = relative.sqrMagnitude;
			//値を正規化
			relative.Normalize();
			relative.y = 0.0f;	//y軸は行動しないように指定

			if (shoot)		//弾を撃っているとき
			{
				shootflg = true;
			}
			// Only the facing changes here; the position is not moved while stalking.
			transform.rotation = Quaternion.LookRotation(relative);	//ウィザードを後退しないように移動

		}
		if (Stalker == false && attackflg == false)
		{
			if (move == false)
			{
				move = true;		//判定移動
				roate();			//回転
				flg = true;
			}

			if (flg == true)		//回転時に使用
			{
				runtime += Time.deltaTime;

				// The 0.2–0.5 s window applies the random yaw and the 0.6–3.0 s window walks
				// forward, while the gaps between them leave the enemy standing.
				if (runtime >= 0.2f && runtime <= 0.5f)
				{
					transform.rotation = Quaternion.Euler(0, var, 0);       //回転
				}

				if (runtime >= 0.6f && runtime <= 3.0f)		//時間終了したら
				{
					// This moves 0.015 units per frame, not scaled by Time.deltaTime, so the
					// distance covered depends on frame rate.
					transform.Translate(0, 0, 0.015f);		//前進する

				}
				if (runtime >= 3.3f )	//カウント数
				{
					// Resetting move lets the next frame pick a new angle and restart the cycle.
					var = 361;
					move = false;
					runtime = 0.0f;
					flg = false;
				}
			}
		}
		}
	}

	void OnTriggerStay (Collider col)
	{
		//銃の判定
		if (col.gameObject.tag == "EnemyShoot") 
		{

		}
	}

	//判定
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Bullet") 
		{
		}

		//銃の判定
		if (col.gameObject.tag == "EnemyShoot") 
		{
            
			Stalker = true;	
			shoot = true;	
			animator.Play ("test01");
		}
	}

	void OnTriggerExit(Collider col)
	{
		// Leaving the trigger clears every shooting flag and the timer, so the enemy returns to
		// wandering on the next frame.
		if (col.gameObject.tag == "EnemyShoot") 
		{
			shoot = false;			//撃つ(shootを参照)
			Stalker = false;		//追いかける
			gun = false;			//弾を出現させる判定
			shoottime = 0.0f;
			animator.Play ("walk");
		}
	}

	void roate()	//回転
	{
		// The integer Random.Range excludes its upper bound, so results run from -360 to 359.
		var = Random.Range (-360, 360);	//-360から360まで乱数で表すように指定
	}
		
	void Shoot()	//銃での攻撃
	{
        if (gun)	 //gunがtrueなら
		{
			//弾の生成
			var bullets = Instantiate(bullet, muzzle.transform.position, muzzle.transform.rotation) as GameObject;	//bulletを銃口の位置から生成しbulletsに入れる(コピー)
			// With speed1 at its default of 1.0, the force is 5 along the muzzle's forward axis,
			// applied once at spawn.
			Vector3 force  = bullets.transform.forward * speed1 * 5;
			bullets.GetComponent<Rigidbody>().AddForce(force);
		}
	}
}
