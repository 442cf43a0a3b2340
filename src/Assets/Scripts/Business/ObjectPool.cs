/*
 * Hands out instances of Prefab, reusing an inactive one when it can and creating a new child only
 * otherwise; the result is always returned active.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
	public GameObject Prefab;

	private List<GameObject> _objects = new List<GameObject>();

	public GameObject GetNext()
	{
		// Destroyed entries stay in the list as null and are skipped.
		GameObject next = _objects.Find(o => o != null && !o.activeSelf);
		if (next == null)
		{
			next = Instantiate(Prefab, transform);
			_objects.Add(next);
		}
		next.SetActive(true);
		return next;
	}
}
