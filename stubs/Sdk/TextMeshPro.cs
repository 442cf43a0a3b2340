// Stand-in for TextMesh Pro (TMPro): a world-space text that keeps its text, colour and font;
// nothing is drawn. The colour comes from Graphic, as TMP's text derives from it in Unity.
namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.ScriptableObject { }

    public class TextMeshPro : UnityEngine.UI.Graphic
    {
        [UnityEngine.SerializeField] private string m_text = string.Empty;
        [UnityEngine.SerializeField] private TMP_FontAsset m_fontAsset;

        public string text { get { return m_text; } set { m_text = value ?? string.Empty; } }
        public TMP_FontAsset font { get { return m_fontAsset; } set { m_fontAsset = value; } }
    }
}
