/*
 * Pushes a 3D Rigidbody each physics step by the joystick axes: vertical along forward, horizontal
 * along right.
 */
using UnityEngine;

public class JoystickPlayerExample : MonoBehaviour {

	public float speed;
	public VariableJoystick variableJoystick;
	public Rigidbody rb;

	public void FixedUpdate() {
		Vector3 direction = Vector3.forward * variableJoystick.Vertical + Vector3.right * variableJoystick.Horizontal;
		rb.AddForce(direction * speed * Time.fixedDeltaTime, ForceMode.VelocityChange);
	}
}
