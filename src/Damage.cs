/*
 * Handles hits on the player. Trigger contacts with enemy attacks, traps and enemy bullets call
 * Player.OnDamage, unless the damage flag is set or the game is over or cleared. A hit clears flg,
 * and Update then shows the DamageEffect object for one second. Further damage stays blocked for
 * three seconds. Player.invincibly also blocks damage for five seconds, after which Update clears
 * it.
 */
using UnityEngine;

public class Damage : MonoBehaviour {

	Player player;
	public bool flg;
	public float times;
	GameObject DamageImage; 
	public bool damage;
    public float invinciblytime;

	// Use this for initialization
	void Start () {
		flg = true;
		player = gameObject.GetComponent<Player> ();
		damage = false;
		times = 0;
        invinciblytime = 0;
		DamageImage = GameObject.FindWithTag ("DamageEffect").gameObject;
		DamageImage.SetActive (false);
	}

	void OnTriggerEnter(Collider col) {
		if (!player.isGameOverClearFlg ()) {
				// The damage amount comes from the Enemy on the root of the attacking object's
				// hierarchy.
				if (col.gameObject.tag == "Attack" && damage == false) {

					player.OnDamage (col.gameObject.transform.root.GetComponent<Enemy> ().GetDamage());

					flg = false;
					Sound.main.PlaySound (0);

				}
				if (col.gameObject.tag == "Trap") {
						Debug.Log ("Trap");
						// Smoke raises the zombie ratio even during immunity; other traps deal a
						// fixed 5.
						if (col.gameObject.name == "SmokePoison") {
						Sound.main.PlaySound (11);
						player.OnZombieRatioUp ();
						} else if (damage == false) {
						flg = false;
						player.OnDamage (5);
						}
				}
				if (col.gameObject.tag == "EnemyBullet" && damage == false) {
						flg = false;
						// Monster ids count from 1, so id 1 reads param[0].
						player.OnDamage ((int)GameManager.entityMonster.param [col.GetComponent<EnemyBullet> ().id - 1].variation);
				}
		}
	}
	
	// Update is called once per frame
	void Update () {
        if (Player.invincibly)
        {
            damage = true;
            invinciblytime += Time.deltaTime;
        }
        if (invinciblytime >= 5)
        {
            damage = false;
            Player.invincibly=false;
            invinciblytime = 0;
        }
        if (flg == false)
        {
            times += Time.deltaTime;
            DamageImage.SetActive(true);
            damage = true;
        }
        // This runs after the SetActive(true) above in the same frame, so the image is hidden from
        // 1 s until the timer resets at 3 s.
        if (times >= 1)
        {
            DamageImage.SetActive (false);
        }
        if (times >= 3) {
            damage = false;
            times = 0;
			flg = true;

		}


	}
}
