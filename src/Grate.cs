/*
 * Keeps the two child levers named レバー1 and レバー2 in step: ChangeLever sets the Change bool on both
 * lever animators, and GetItem calls it when either lever is used.
 */
using UnityEngine;

public class Grate : MonoBehaviour {
    GameObject[] lever;

	// Use this for initialization
	void Start () {
        lever = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            lever[i] = gameObject.transform.FindChild("レバー" + (i + 1) + "").gameObject;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeLever(bool flg) {
        Debug.Log(lever[0].GetComponent<Animator>());
        Debug.Log(lever[1].GetComponent<Animator>());
        lever[0].GetComponent<Animator>().SetBool("Change", flg);
        lever[1].GetComponent<Animator>().SetBool("Change", flg);
    }
}
