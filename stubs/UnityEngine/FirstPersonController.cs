// Stand-in of Standard Assets' FirstPersonController: not the asset. While enabled, it walks its
// object along its forward and right with the Vertical and Horizontal axes, and turns it about y
// with Mouse X.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public float walkSpeed = 5f;
        public float turnSpeed = 2f;

        void Update()
        {
            transform.Rotate(0, Input.GetAxis("Mouse X") * turnSpeed, 0);
            Vector3 move = transform.forward * Input.GetAxis("Vertical") + transform.right * Input.GetAxis("Horizontal");
            transform.position = transform.position + move * walkSpeed * Time.deltaTime;
        }
    }
}
