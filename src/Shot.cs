using UnityEngine;

/// <summary>
/// Fires the player's bullet from in front of the camera; enabled while a gun is in hand.
/// </summary>
public class Shot : MonoBehaviour {

    public GameObject bullet;
    public float speed = 1000;

    public void Shoot(int damage)
    {
        Transform cam = Camera.main.transform;
        GameObject shot = Instantiate(bullet, cam.position + cam.forward, cam.rotation) as GameObject;
        shot.GetComponent<Bullet>().SetDamage(damage);
        shot.GetComponent<Rigidbody>().AddForce(cam.forward * speed);
    }
}
