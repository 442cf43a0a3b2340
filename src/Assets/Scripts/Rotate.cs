/*
 * Spins the object each frame by eulerAngles times speed degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public float speed;
	public Vector3 eulerAngles;

	void Update()
	{
		transform.Rotate(eulerAngles * speed * Time.deltaTime);
	}
}
