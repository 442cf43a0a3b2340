/*
 * Shows "Purchase failed" in its message text when NoAdsBuyFailed is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoAdsBar : MonoBehaviour
{
    public Text Message;

    public void NoAdsBuyFailed()
    {
        Message.text = "Purchase failed";
        Message.gameObject.SetActive(true);
    }
}
