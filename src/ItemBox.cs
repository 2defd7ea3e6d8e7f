/*
 * Spawns one copy of obj half a unit above this box, turned 90 degrees about z, and gives it the
 * prefab's own name so the pickup prompt shows that name. Items named カタナ, ハンマー or つるはし get an
 * extra world x offset.
 */
using UnityEngine;

public class ItemBox : MonoBehaviour {

    public GameObject obj;

	// Use this for initialization
	void Start () {
        if(obj != null)
        {
            GameObject g = Instantiate(obj, new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), Quaternion.Euler(0f, 0f, 90f)) as GameObject;
            g.name = obj.name;
            if (obj.name == "カタナ")
            {
                Vector3 goodPosition = new Vector3(1.25f, 0f, 0f);
                g.transform.position = g.transform.position + goodPosition;
            }

            if (obj.name == "ハンマー" || obj.name == "つるはし")
            {
                Vector3 goodPosition = new Vector3(0.7f, 0f, 0f);
                g.transform.position = g.transform.position + goodPosition;
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
