/*
 * Variant of Damage without the game-over check, traps, bullets or invincibility. "Attack" hits
 * deal the root Enemy's damage. "Attack2" to "Attack5" only play sound 7 and start the timer. The
 * timer flashes DamageEffect for one second and blocks hits for three.
 */
using UnityEngine;

public class Damage01 : MonoBehaviour {
	
	Player player;
	public bool flg;
	public float times;
	GameObject DamageImage;
	public bool damage;

	// Use this for initialization
	void Start () {
		player = gameObject.GetComponent<Player> ();
		flg = true;
		times = 0;
		damage = false;
		DamageImage = GameObject.FindWithTag ("DamageEffect").gameObject;
		DamageImage.SetActive (false);
	}
	
	void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "Attack" && damage == false) {
			flg = false;
			player.OnDamage(col.gameObject.transform.root.GetComponent<Enemy>().GetDamage());
			Sound.main.PlaySound(7);
		
		}
		// These tags start the flash and immunity but call no OnDamage, so they cost no health.
		if (col.gameObject.tag == "Attack2" && damage == false) {
			flg = false;
			Sound.main.PlaySound(7);
		}
		if (col.gameObject.tag == "Attack3" && damage == false) {
			flg = false;
			Sound.main.PlaySound(7);
		}
		if (col.gameObject.tag == "Attack4" && damage == false) {
			flg = false;
			Sound.main.PlaySound(7);
		}
		if (col.gameObject.tag == "Attack5" && damage == false) {
			flg = false;
			Sound.main.PlaySound(7);
		}

	}
	
	// Update is called once per frame
	void Update () {
		
		if (flg == false) {
			damage = true;
			times += Time.deltaTime;
			DamageImage.SetActive (true);
			
		}
		
		// Runs after the SetActive(true) above in the same frame, hiding the image from 1 s to 3
		// s.
		if (times >= 1) {
			DamageImage.SetActive (false);
		}
		
		if (times >= 3) {
			damage = false;
			times = 0;
			flg=true;
			
		}
		
		
	}
}
