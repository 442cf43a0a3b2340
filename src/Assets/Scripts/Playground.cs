using UnityEngine;

public class Playground : MonoBehaviour
{
	public static Playground Instance;

	public float Radius = 40;
	public int GroundSides = 64;
	public Color Color;
	public Color ShadowColor;
	public Renderer[] Renderers;
	public Renderer[] ShadowRenderers;

	private float _baseRadius;
	private Vector3 _baseScale;

	void Awake()
	{
		Instance = this;
		_baseRadius = Radius;
		_baseScale = transform.localScale;
	}

	void Start()
	{
		SetColor();
		SetShadowColor();
		GenerateNewLevel();
	}

	public void SetColor()
	{
		foreach (Renderer r in Renderers)
			r.material.color = Color;
	}

	public void SetShadowColor()
	{
		foreach (Renderer r in ShadowRenderers)
			r.material.color = ShadowColor;
	}

	// Of the ground as drawn, a polygon of GroundSides sides inside the radius, as a zone covering it measures
	public float GetPercent(float area)
	{
		return Mathf.Min(100f, area / (0.5f * GroundSides * Radius * Radius * Mathf.Sin(2f * Mathf.PI / GroundSides)) * 100f);
	}

	// Sizes the playground for the current level (maps mode only)
	public void GenerateNewLevel()
	{
		LevelData level = LevelManager.Instance.GetCurrentLevel();
		if (level == null)
			return;
		Radius = _baseRadius * level.m_PlaygroundScale;
		transform.localScale = _baseScale * level.m_PlaygroundScale;
	}

	public float GetScaleFactor()
	{
		return Radius / _baseRadius - 1f;
	}
}
