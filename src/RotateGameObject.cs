using UnityEngine;

// Spins the object around its z axis; speed in degrees per second, clockwise.
public class RotateGameObject : MonoBehaviour
{
	public float speed = 360f;

	public void RotateManually(float deltaTime)
	{
		transform.rotation = transform.rotation * Quaternion.Euler(0, 0, -speed * deltaTime);
	}
}
