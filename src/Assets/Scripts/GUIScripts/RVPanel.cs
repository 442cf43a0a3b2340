/*
 * Counts down the rewarded-video offer. StartTimer resets it to Duration, Update lowers it while
 * the refuse button is interactable, and at zero GameManager dismisses the offer. Disabling the
 * panel stops the countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class RVPanel : MonoBehaviour
{
    public float Duration = 5f;
    public Text TimerText;
    public Image TimerBar;

    private float _remaining;
    private bool _running;

    public void StartTimer()
    {
        _remaining = Duration;
        _running = true;
        Show();
    }

    void OnDisable()
    {
        _running = false;
    }

    void Update()
    {
        // The countdown runs while the offer can be answered
        if (!_running || !UIManager.Instance.references.RefuseRVButton.interactable)
            return;

        _remaining -= Time.deltaTime;
        Show();
        if (_remaining <= 0)
        {
            // Stops running before dismissing, so the dismissal happens only once.
            _running = false;
            GameManager.instance.DismissRewardedVideo();
        }
    }

    private void Show()
    {
        // Rounds up, so with Duration 5 and 4.2 seconds left it shows "5" and the bar is at 0.84.
        TimerText.text = Mathf.CeilToInt(Mathf.Max(_remaining, 0)).ToString();
        TimerBar.fillAmount = Mathf.Max(_remaining, 0) / Duration;
    }
}
