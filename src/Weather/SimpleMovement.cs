/*
 * Flies the attached object like a free camera. The vertical and horizontal input axes turn it by
 * up to 4 degrees per frame in pitch and yaw, while it moves forward at 10 units per second along
 * the direction it faces.
 */
using UnityEngine;

namespace Marine.Weather
{
    public class SimpleMovement : MonoBehaviour
    {
        void Start()
        {
            Input.ResetInputAxes();
        }

        void Update()
        {
            float vert = Input.GetAxis("Vertical");
            float horz = Input.GetAxis("Horizontal");

            // rotation
            if (vert != 0)
            {
                transform.rotation *= Quaternion.Euler(-vert * 4, 0, 0);
            }
            if (horz != 0)
            {
                transform.rotation *= Quaternion.Euler(0, horz * 4, 0);
            }

            // position
            transform.position += transform.rotation * Vector3.forward * Time.deltaTime * 10f;
        }
    }
}
