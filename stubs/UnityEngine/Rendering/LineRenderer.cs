// Stand-in for UnityEngine.LineRenderer (Unity is not available here): it keeps its points,
// colours and widths; nothing is drawn.
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] _positions = new Vector3[0];
        [SerializeField] private Color _startColor = new Color(1f, 1f, 1f, 1f);
        [SerializeField] private Color _endColor = new Color(1f, 1f, 1f, 1f);
        [SerializeField] private float _startWidth = 1f;
        [SerializeField] private float _endWidth = 1f;
        [SerializeField] private bool _useWorldSpace = true;

        public Color startColor { get => _startColor; set => _startColor = value; }
        public Color endColor { get => _endColor; set => _endColor = value; }
        public float startWidth { get => _startWidth; set => _startWidth = value; }
        public float endWidth { get => _endWidth; set => _endWidth = value; }
        public bool useWorldSpace { get => _useWorldSpace; set => _useWorldSpace = value; }

        // Growing keeps the existing points and adds points at the origin; shrinking drops the last ones.
        public int positionCount
        {
            get => _positions.Length;
            set
            {
                int n = Math.Max(0, value);
                if (n != _positions.Length) Array.Resize(ref _positions, n);
            }
        }

        public void SetPosition(int index, Vector3 position) => _positions[index] = position;
        public Vector3 GetPosition(int index) => _positions[index];

        // Sets the first min(positions.Length, positionCount) points; positionCount is not changed.
        public void SetPositions(Vector3[] positions) =>
            Array.Copy(positions, _positions, Math.Min(positions.Length, _positions.Length));

        // Copies the first min(positions.Length, positionCount) points into `positions`; returns how many.
        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, _positions.Length);
            Array.Copy(_positions, positions, n);
            return n;
        }
    }
}
