// Stand-in for DOTween's DOTweenAnimation component: no motion, only timing. A played tween
// completes after its duration on unscaled time and then invokes onComplete; the ById calls act on
// the DOTweenAnimation components of the same GameObject whose id matches.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public float duration = 0.3f;
        public UnityEvent onComplete = new UnityEvent();
        int plays;

        public void DOPlay()
        {
            int play = ++plays;
            Engine.Post(() => { if (plays == play && this) { plays++; onComplete.Invoke(); } }, duration);
        }

        public void DORewind() { plays++; }

        public void DOPause() { plays++; }

        public void CreateTween() { }

        void PlayMatching(string tweenId)
        {
            foreach (DOTweenAnimation t in gameObject.components.OfType<DOTweenAnimation>().Where(t => t.id == tweenId).ToList()) t.DOPlay();
        }

        public void DOPlayById(string tweenId) { PlayMatching(tweenId); }

        public void DOPlayAllById(string tweenId) { PlayMatching(tweenId); }

        public void DORestartById(string tweenId) { PlayMatching(tweenId); }

        public void DORestartAllById(string tweenId) { PlayMatching(tweenId); }
    }
}
