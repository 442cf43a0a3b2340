/*
 * Per-skin visual settings that are read when a skin is applied, plus swapping its renderers
 * between their own materials and a shared locked material. RegisterMaterials must run before
 * Recolor or SetColor, which look each renderer up in _materials. It must also run only once,
 * because Dictionary.Add throws on a renderer that is already present.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skin : MonoBehaviour
{
	public Material TrailMaterial;
	public Color TrailColor;
	public Material ZoneMaterial;
	public Color ZoneColor;
	public Color ZoneShadowColor;
	public Color ScoreColor;
	public Color ExplosionColor;
	public List<Renderer> Renderers = new List<Renderer>();
	private Dictionary<Renderer, Material> _materials = new Dictionary<Renderer, Material>();

    public void RegisterMaterials()
    {
        foreach (var renderer in Renderers)
        {
            _materials.Add(renderer, renderer.material);
        }
    }

    public void Darken()
    {
        foreach (var renderer in Renderers)
        {
            renderer.material = UIManager.Instance.references.LockedSkinMaterial;
        }
    }

    public void Recolor()
    {
        foreach (var renderer in Renderers)
        {
            renderer.material = _materials[renderer];
        }
    }

    public void SetColor(Color color)
    {
        foreach (var renderer in Renderers)
        {
            renderer.material = _materials[renderer];
            renderer.material.color = color;
        }
    }
}
