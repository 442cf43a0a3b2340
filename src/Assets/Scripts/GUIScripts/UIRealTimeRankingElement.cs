/*
 * Shows one row of a live ranking: Set writes the text and shifts the content, SetBarColor
 * recolors text, background and its Shadow, and SetDisplay toggles the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRealTimeRankingElement : MonoBehaviour
{

    public RectTransform contentTransform;
    public Text scoreText;
    public Image backgroundImage;

    public void Set(float percent, string pseudo, int position, float offset)
    {
        scoreText.text = string.Format("{0}- {1}% {2}", position.ToString(), percent.ToString("F2"), pseudo);
        // Offset 0 gives x = -15, 1 gives -40, 0.5 gives -27.5; Mathf.Lerp clamps offset to 0..1.
        contentTransform.anchoredPosition = new Vector3(Mathf.Lerp(-15, -40, offset), 0, 0);
    }

    public void SetBarColor(Color mainColor, Color shadowColor, Color scoreColor)
    {
        scoreText.color = scoreColor;
        backgroundImage.GetComponent<Shadow>().effectColor = shadowColor;
        backgroundImage.color = mainColor;
    }

    public void SetDisplay(bool s)
    {
        gameObject.SetActive(s);
    }
}
