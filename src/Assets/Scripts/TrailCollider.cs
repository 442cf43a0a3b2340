/*
 * A trail piece that becomes inactive on each Init, takes its colour through a property block, and
 * turns active after ActivationDelay seconds; until then, IsActive is false.
 */
using UnityEngine;

public class TrailCollider : MonoBehaviour
{
	public int OwnerID;
	public float ActivationDelay = 0.3f;

	private bool _isActive;
	public bool IsActive { get { return _isActive; } }

	// A fresh trail piece can't kill its owner until it is activated
	public void Init(Color color)
	{
		_isActive = false;
		Renderer r = GetComponent<Renderer>();
		if (r != null)
		{
			MaterialPropertyBlock block = new MaterialPropertyBlock();
			r.GetPropertyBlock(block);
			block.SetColor("_Color", color);
			r.SetPropertyBlock(block);
		}
		// Cancels a pending activation first, so a piece reused within the delay is not activated
		// early by an earlier Init.
		CancelInvoke("Activate");
		Invoke("Activate", ActivationDelay);
	}

	private void Activate()
	{
		_isActive = true;
	}
}
