/*
 * Hides its GameObject Delay seconds after Init; calling Init again restarts the countdown.
 */
using UnityEngine;

public class AutoDesactive : MonoBehaviour
{
	public float Delay = 1f;

	public void Init()
	{
		CancelInvoke("Desactive");
		Invoke("Desactive", Delay);
	}

	private void Desactive()
	{
		gameObject.SetActive(false);
	}
}
