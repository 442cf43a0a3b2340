/*
 * Floating text popup: Pop shows colored text that rises to y 100 and fades over 1.5 s, MoveUp
 * raises the target by 25, and Hide sends it to y 350 in 0.3 s. Whichever movement sequence
 * completes removes the popup from the UI manager and destroys its GameObject.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class VisualFeedback : MonoBehaviour
{
    public Text text;
    private Sequence _moveSequence;

    private bool _hiding = false;
    /// <summary>
    /// MoveUp adds 25 to this each call, so repeated calls accumulate.
    /// </summary>
    private float _targetY = 100;
    
    public void Pop(string pText, Color textColor)
    {   
        _moveSequence.Kill();
        
        text.gameObject.SetActive(true);
        text.color = textColor;
        text.text = pText;

        _moveSequence = DOTween.Sequence()
            .Append(GetComponent<RectTransform>().DOAnchorPosY(_targetY, 1.5f))
            .OnComplete(() =>
            {
                UIManager.Instance.RemoveFeedBack(this);
                Destroy(gameObject);
            });
        
        // The fade runs as its own sequence, so MoveUp and Hide replace the movement without
        // stopping the fade.
        DOTween.Sequence()
            .Append(text.DOFade(0, 1.5f));  
    }

    public void MoveUp()
    {
        // Once hiding, MoveUp is ignored so the exit movement is not replaced.
        if (_hiding) return;
        
        _targetY += 25;
        // Killing the old sequence drops its OnComplete, so the new sequence repeats the cleanup.
        _moveSequence.Kill();

        _moveSequence = DOTween.Sequence()
            .Append(GetComponent<RectTransform>().DOAnchorPosY(_targetY, .15f))
            .OnComplete(() =>
            {
                UIManager.Instance.RemoveFeedBack(this);
                Destroy(gameObject);
            });
    }

    public void Hide()
    {
        _hiding = true;
        _moveSequence.Kill();

        _targetY = 350;
        
        _moveSequence = DOTween.Sequence()
            .Append(GetComponent<RectTransform>().DOAnchorPosY(_targetY, .3f))
            .OnComplete(() =>
            {
                UIManager.Instance.RemoveFeedBack(this);
                Destroy(gameObject);
            });
    }

    private void EndAnim()
    {
        text.gameObject.SetActive(false);
    }
}
