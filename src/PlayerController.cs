using UnityEngine;

public class PlayerController : MonoBehaviour {

	// True steers by tilting the device, false by the joystick.
	public bool Acceleration;
	private Vector3 level;

	// The device's current tilt is taken as level flight.
	public void calibrateAccelerometer () {
		level = Input.acceleration;
	}
}
