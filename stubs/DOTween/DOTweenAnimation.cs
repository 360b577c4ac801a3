// Stand-in for DOTween Pro's DOTweenAnimation component (not the real DOTween): a scale punch from 0.9 to 1 over duration, restarted by id.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id;
        public float duration = 1;

        Tween tween;

        /// <summary>Restarts this component's tween when id is its own id.</summary>
        public void DORestartById(string id)
        {
            if (id != this.id) return;
            tween?.Kill();
            transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            tween = transform.DOScale(new Vector3(1f, 1f, 1f), duration);
        }
    }
}
