/*
 * Animates the level bar with DOTween. SetFill replaces any running fill, and on a level-up fills
 * the bar to full, empties it, and then fills it to the new experience.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgressCanvas : MonoBehaviour
{
    public Image LevelBar;

    private Sequence _fillSequence;

    public void SetLevelBarColor(Color color)
    {
        LevelBar.color = color;
    }

    // xp is out of 100, the experience needed for the next level
    public void SetFill(int xp, bool leveledUp)
    {
        // Kills the previous sequence so that two sequences never drive fillAmount at once.
        if (_fillSequence != null)
            _fillSequence.Kill();
        _fillSequence = DOTween.Sequence();
        if (leveledUp)
        {
            _fillSequence.Append(LevelBar.DOFillAmount(1f, 0.15f));
            _fillSequence.AppendCallback(() => LevelBar.fillAmount = 0f);
        }
        // For example, xp 40 fills to 0.4 in 0.15 s; after a level-up the whole sequence takes 0.3
        // s.
        _fillSequence.Append(LevelBar.DOFillAmount(xp / 100f, 0.15f));
    }
}
