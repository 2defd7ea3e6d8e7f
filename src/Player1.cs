/*
 * The horizontal axis turns the object about y and the vertical axis moves it along its own
 * forward axis, both scaled by frame time.
 */
using UnityEngine;

public class Player1 : MonoBehaviour {
    public float movementSpeed = 10;
    public float turningSpeed = 60;

    // Update is called once per frame
    void Update () {

        float turn = Input.GetAxis("Horizontal") * turningSpeed * Time.deltaTime;
        transform.Rotate (0, turn, 0);

        float move = Input.GetAxis("Vertical") * movementSpeed * Time.deltaTime;
        transform.Translate (0, 0, move);
    }
    
}
