// Stand-in for UnityEngine.UI.HorizontalLayoutGroup: a real, simple row layout. Every frame
// (LateUpdate) its active RectTransform children are placed left to right from the group's
// origin: child i's anchoredPosition = (sum of the earlier active children's sizeDelta.x plus
// one spacing after each, 0). Scale is ignored, as Unity's default layout ignores it.
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        [SerializeField] private float m_Spacing;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }

        void LateUpdate()
        {
            SetLayoutHorizontal();
        }

        public void SetLayoutHorizontal()
        {
            float x = 0f;
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform child = transform.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeInHierarchy) continue;
                child.anchoredPosition = new Vector2(x, 0f);
                x += child.sizeDelta.x + m_Spacing;
            }
        }
    }
}
