/*
 * Poison trap tile: stepping on it with a Player-tagged collider plays the SmokePoison particles
 * and enables that child's BoxCollider, and leaving stops both; the tile's Animator Change bool
 * follows the same state.
 */
using UnityEngine;

public class TrapTilePoison : MonoBehaviour {

    Animator animator;
    ParticleSystem par;
    BoxCollider box;

    // Use this for initialization
    void Start () {
        //タイルのアニメーター取得
        animator = gameObject.GetComponent<Animator>();
        par = gameObject.transform.FindChild("SmokePoison").GetComponent<ParticleSystem>();
        box = gameObject.transform.FindChild("SmokePoison").GetComponent<BoxCollider>();
        // Smoke and its collider stay off until the first enter.
        par.Stop();
        box.enabled = false;
    }

    // Update is called once per frame
    void Update () {
	
	}

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            animator.SetBool("Change", true);
            par.Play();
            box.enabled = true;
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            animator.SetBool("Change", false);
            par.Stop();
            box.enabled = false;
        }
    }
}
