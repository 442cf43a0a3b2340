// Stand-in for UnityEngine.Renderer and its kinds MeshRenderer, SpriteRenderer, ParticleSystemRenderer
// (Unity is not available here). They keep their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool _enabled = true;
        [SerializeField] private Material _sharedMaterial;
        [SerializeField] private int _sortingOrder;
        [SerializeField] private bool _receiveShadows = true;
        // The property block set on this renderer, as name/colour pairs.
        [SerializeField] private List<string> _blockNames = new List<string>();
        [SerializeField] private List<Color> _blockColors = new List<Color>();

        public bool enabled { get => _enabled; set => _enabled = value; }
        public int sortingOrder { get => _sortingOrder; set => _sortingOrder = value; }
        public bool receiveShadows { get => _receiveShadows; set => _receiveShadows = value; }
        public Material sharedMaterial { get => _sharedMaterial; set => _sharedMaterial = value; }

        // As in Unity: reading `material` gives this renderer its own copy of the shared material
        // (made on first read), so changing it leaves other users of that material alone.
        public Material material
        {
            get
            {
                if (_sharedMaterial != null && _sharedMaterial.owner != this)
                {
                    _sharedMaterial = new Material(_sharedMaterial) { owner = this };
                    _sharedMaterial.name += " (Instance)";
                }
                return _sharedMaterial;
            }
            set => _sharedMaterial = value;
        }

        // Fills `block` with the values last set on this renderer (none: it ends up empty).
        public void GetPropertyBlock(MaterialPropertyBlock block)
        {
            block.colors.Clear();
            for (int i = 0; i < _blockNames.Count; i++) block.colors[_blockNames[i]] = _blockColors[i];
        }

        // Keeps a copy of the block's values (null clears them).
        public void SetPropertyBlock(MaterialPropertyBlock block)
        {
            _blockNames.Clear();
            _blockColors.Clear();
            if (block == null) return;
            foreach (var kv in block.colors)
            {
                _blockNames.Add(kv.Key);
                _blockColors.Add(kv.Value);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private Color _color = new Color(1f, 1f, 1f, 1f);

        public Sprite sprite { get => _sprite; set => _sprite = value; }
        public Color color { get => _color; set => _color = value; }
    }
}
