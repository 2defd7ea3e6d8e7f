/*
 * Needle trap tile: while a Player-tagged collider is on the tile, the needle bone's BoxCollider
 * is enabled and both the tile and its Vanish child animators get Change true; leaving reverses
 * all three.
 */
using UnityEngine;

public class TrapTileNeedle : MonoBehaviour {

    Animator animator;
    BoxCollider childObject;
    Animator childAnimator;

	// Use this for initialization
	void Start () {
        //タイルのアニメーター取得
        animator = gameObject.GetComponent<Animator>();

        childAnimator = transform.FindChild("Vanish").GetComponent<Animator>();

        childObject = transform.FindChild("Vanish").gameObject.transform.FindChild("Armature").FindChild("Bone").gameObject.GetComponent<BoxCollider>();

        // The bone collider starts disabled and is only enabled between a player's enter and exit.
        childObject.enabled = false;
    }
	
	// Update is called once per frame
	void Update () {
	}

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            childObject.enabled = true;
            animator.SetBool("Change",true);
            childAnimator.SetBool("Change", true);
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            childObject.enabled = false;
            animator.SetBool("Change", false);
            childAnimator.SetBool("Change", false);
        }
    }
}
