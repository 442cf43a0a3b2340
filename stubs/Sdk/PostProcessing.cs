// Stand-in for Unity's Post Processing Stack (v1, UnityEngine.PostProcessing): the camera
// behaviour and its profile keep the vignette switch; no effect is rendered.
// As in Unity, `profile` is null until the scene assigns one (ScriptableObject.CreateInstance).
using System;

namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public VignetteModel vignette = new VignetteModel();
    }

    [Serializable]
    public class VignetteModel
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }
}
