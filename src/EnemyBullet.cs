using UnityEngine;

/// <summary>
/// Bullets with id 3 are never destroyed; they are only deactivated on hitting the player.
/// </summary>
public class EnemyBullet : MonoBehaviour {
	public int id;

	// Use this for initialization
	void Start () {
		if (id != 3) {
			Destroy (this.gameObject, 3f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col) {
		if(col.tag == "Player"){

			if(id != 3){
				Destroy (this.gameObject);
			}else{
				this.gameObject.SetActive(false);
			}
		}
	}
}
