using UnityEngine;
using UnityEngine.UI;

public class SkinCarouselSizer : MonoBehaviour
{
    [SerializeField]
    private float m_CenterScale;
    [SerializeField]
    private float m_BorderScale;
    [SerializeField]
    private AnimationCurve m_ScalingCurve;

    private ScrollRect _scrollView;

    // Use this for initialization
    void Start()
    {
        _scrollView = transform.parent.parent.parent.parent.GetComponent<ScrollRect>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
