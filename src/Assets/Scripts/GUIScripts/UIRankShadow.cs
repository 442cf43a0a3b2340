/*
 * Each frame, places this image at Target's anchored position plus Offset and shows it at alpha
 * 36/255 while Target is active in the hierarchy, otherwise fades it to transparent; a zero
 * duration applies each fade at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIRankShadow : MonoBehaviour
{
    private RectTransform _rectTransform;
    public RectTransform Target;
    public Vector2 Offset;

    // Use this for initialization
    void Start()
    {
        _rectTransform = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Target.gameObject.activeInHierarchy)
        {
            _rectTransform.anchoredPosition = Target.anchoredPosition + Offset;
            GetComponent<Image>().DOFade(36.0f / 255.0f, 0);
        }
        else
        {
            GetComponent<Image>().DOFade(0.0f, 0);
        }
    }
}
