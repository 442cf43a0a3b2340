/*
 * Moves the object to its target's position plus a fixed offset in LateUpdate, after Update has
 * moved the target; the rotation is not followed, and without a target the object stays put.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
	[System.Serializable]
	public class EditorReferences
	{
		public Transform target;
		public Vector3 offset;
	}

	[SerializeField]
	public EditorReferences references = new EditorReferences();

	public Transform Target
	{
		get { return references.target; }
		set { references.target = value; }
	}

	void LateUpdate()
	{
		if (references.target != null)
			transform.position = references.target.position + references.offset;
	}
}
