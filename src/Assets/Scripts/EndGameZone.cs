/*
 * Colours the zone mesh and its shadow mesh once at Start through property blocks, which leaves
 * the shared materials unchanged.
 */
using UnityEngine;

public class EndGameZone : MonoBehaviour
{
	public MeshFilter ShadowMesh;
	public Color Color;
	public Color ShadowColor;

	void Start()
	{
		SetColor(GetComponent<Renderer>(), Color);
		SetColor(ShadowMesh.GetComponent<Renderer>(), ShadowColor);
	}

	private void SetColor(Renderer r, Color color)
	{
		MaterialPropertyBlock block = new MaterialPropertyBlock();
		// Reads the current block first, so other properties already set on the renderer are kept.
		r.GetPropertyBlock(block);
		block.SetColor("_Color", color);
		r.SetPropertyBlock(block);
	}
}
