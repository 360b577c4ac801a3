using UnityEngine;
using DG.Tweening;

/// <summary>
/// A UI element that grows in on every enable; Close shrinks it out, and the Panel that holds it
/// deactivates the pop-up. Both run on unscaled time so they also play while the game is paused.
/// </summary>
public class UIAppear : MonoBehaviour
{
    void OnEnable()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, .25f).SetEase(Ease.OutBack).SetUpdate(true);
    }

    public void Close()
    {
        transform.DOScale(Vector3.zero, .25f).SetEase(Ease.InBack).SetUpdate(true);
    }
}
