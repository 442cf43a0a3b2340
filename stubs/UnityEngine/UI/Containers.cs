// Stand-in for Unity's Canvas and CanvasGroup (namespace UnityEngine, as in Unity) and uGUI's
// ScrollRect and Shadow: they hold their values; nothing is drawn and nothing scrolls by itself.
namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private RectTransform m_Content;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
    }

    public class Shadow : MonoBehaviour
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
    }
}
