// Stand-in for UnityEngine's RectTransform, the Transform of UI objects (Unity is not available here).
// The anchored position is kept as the local position (anchors are not laid out).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(_localPosition.x, _localPosition.y);
            set => _localPosition = new Vector3(value.x, value.y, _localPosition.z);
        }

        public Vector3 anchoredPosition3D
        {
            get => _localPosition;
            set => _localPosition = value;
        }

        /// <summary>The upper right corner relative to the anchors; setting it resizes and moves the rect.</summary>
        public Vector2 offsetMax
        {
            get => anchoredPosition + new Vector2(sizeDelta.x * (1f - pivot.x), sizeDelta.y * (1f - pivot.y));
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += new Vector2(d.x * pivot.x, d.y * pivot.y);
            }
        }

        internal override void CopyValuesTo(Transform clone)
        {
            base.CopyValuesTo(clone);
            if (clone is RectTransform r)
            {
                r.sizeDelta = sizeDelta;
                r.pivot = pivot;
            }
        }
    }
}
