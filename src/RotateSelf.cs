/*
 * Spins its transform about the Z axis at speed degrees per second; inside FixedUpdate,
 * Time.deltaTime is the fixed timestep.
 */
using UnityEngine;

public class RotateSelf : MonoBehaviour {
	public float speed=2;
	// Use this for initialization
	void Start () {
		
	}
	void FixedUpdate()
	{
		transform.Rotate(Vector3.forward * speed*Time.deltaTime);
	}

}
