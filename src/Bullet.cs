/*
 * Player projectile that plays sound 0 and sets kill on entering an "Enemy"-tagged trigger. Its
 * damage value is read by Enemy when hit.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public float deletetime2;
    public bool kill;
    public float times;
    public bool flg;
    public GameObject sound;

	public int damage;

	// Use this for initialization
	void Start () {
		sound = GameObject.FindGameObjectWithTag ("Sound");
		kill = false;
        deletetime2 = 0;
        times = 0;
        flg = false;
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            Sound2.main.PlaySound(0);
            kill = true;

        }
    }
    void SE()
    {
        Sound2.main.PlaySound(1);
    }
    // Update is called once per frame
    void Update () {
        Destroy(this.gameObject , 3f);
	}
	public void SetDamage(int i){
		// Enemy subtracts this value from its life in BulletDamage.
		damage = i;
	}
}
