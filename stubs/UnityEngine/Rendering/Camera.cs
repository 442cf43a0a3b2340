// Stand-in for UnityEngine.Camera (Unity is not available here): it keeps its settings and does the
// orthographic projection maths; Render() draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private bool _orthographic = true;
        [SerializeField] private float _orthographicSize = 5f;
        [SerializeField] private float _aspect; // 0: follow the target's width / height
        [SerializeField] private Color _backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] private RenderTexture _targetTexture;

        // The first active, enabled camera whose GameObject is tagged "MainCamera"; null when there is none.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.AllObjects())
                {
                    if (!go.CompareTag("MainCamera") || !go.activeInHierarchy) continue;
                    foreach (Camera cam in go.GetComponents<Camera>())
                        if (cam.enabled) return cam;
                }
                return null;
            }
        }

        // Only orthographic projection is modelled; the flag is kept for whoever reads it.
        public bool orthographic { get => _orthographic; set => _orthographic = value; }
        public float orthographicSize { get => _orthographicSize; set => _orthographicSize = value; }
        public Color backgroundColor { get => _backgroundColor; set => _backgroundColor = value; }
        public RenderTexture targetTexture { get => _targetTexture; set => _targetTexture = value; }

        public int pixelWidth => _targetTexture != null ? _targetTexture.width : Screen.width;
        public int pixelHeight => _targetTexture != null ? _targetTexture.height : Screen.height;

        public float aspect
        {
            get => _aspect > 0f ? _aspect : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f);
            set => _aspect = value;
        }

        public void Render() { }

        // Viewport: (0,0) bottom-left to (1,1) top-right of the view; z is the distance along the camera's forward axis.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float height = 2f * _orthographicSize, width = height * aspect;
            return new Vector3(local.x / width + 0.5f, local.y / height + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float height = 2f * _orthographicSize, width = height * aspect;
            var local = new Vector3((position.x - 0.5f) * width, (position.y - 0.5f) * height, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) =>
            new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
    }
}
