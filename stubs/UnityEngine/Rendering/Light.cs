// Stand-in for UnityEngine.Light (Unity is not available here): it keeps its colour and intensity; nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        [SerializeField] private Color _color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] private float _intensity = 1f;

        public Color color { get => _color; set => _color = value; }
        public float intensity { get => _intensity; set => _intensity = value; }
    }
}
