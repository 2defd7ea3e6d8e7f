/*
 * Fades a UI Text out and in repeatedly, one second each way. It starts the equip-selection scene
 * on Fire1 and quits the application on Escape. Start also resets GameManager.count and
 * GameManager.Survival.
 */
using UnityEngine;
using UnityEngine.UI;



public class Blinker : MonoBehaviour {
	/// <summary>
	/// The time.
	/// </summary>
	private float time;
	private bool flg;

	private Text text;

	// Use this for initialization
	void Start () {

		GameManager.count = 0;
		GameManager.Survival = false;

		text = gameObject.GetComponent<Text>();
		flg = true;
		time = 0;
	}
	
	// Update is called once per frame
	void Update () {

		time = time + Time.deltaTime;

		if (flg) {
			// Mathf.Lerp clamps its third argument to 0..1, so once time passes one second alpha
			// is exactly 0 and the equality test can succeed.
			text.color = new Color(255, 255, 255, Mathf.Lerp (1, 0, time));
			if(text.color.a == 0){
				flg = false;
				time = 0;
			}
		} else {
			text.color = new Color(255, 255, 255, Mathf.Lerp (0, 1, time));
			if(text.color.a == 1){
				flg = true;
				time = 0;
			}
		}

		if (Input.GetButtonDown("Fire1"))
		{
			// Needs a Scene component on the root of this object's hierarchy.
			gameObject.transform.root.GetComponent<Scene>().toSelectEquipScene();
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			 Application.Quit();
		}
	}

}
