/*
 * Makes this object active just long enough to call InitStatus on the Drag component of each
 * direct child tagged ITEMBOX, then makes it inactive again.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitSprite : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {}

    public void InitItemBox()
    {
        gameObject.SetActive(true);
        foreach (Transform child in gameObject.transform)
        {
            if(child.tag == "ITEMBOX")
            {
                GameObject item = child.gameObject;
                item.GetComponent<Drag>().InitStatus();
            }
        }
        gameObject.SetActive(false);
    }
}
