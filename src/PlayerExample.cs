/*
 * Moves the object along its own right and forward axes from joystick input, at a fixed speed in
 * world space.
 */
using UnityEngine;

public class PlayerExample : MonoBehaviour
{
    public float moveSpeed;
    public Joystick joystick;

    private void Update()
    {
        // Normalising means any deflection moves at full moveSpeed; a zero input stays zero.
        Vector3 dir = (transform.right * joystick.Horizontal + transform.forward * joystick.Vertical).normalized;
        transform.Translate(dir * moveSpeed * Time.deltaTime, Space.World);
    }
}
