// Stand-in for DOTween's DOTweenAnimation component (DG.Tweening): a tween set up by its fields, played and paused by DOPlay/DOPause.
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType { None, Move, LocalMove, Rotate, LocalRotate, Scale, Fade }
}

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        /// <summary>What is tweened; null: this object.</summary>
        public Component target;
        public float delay;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool isRelative;
        public bool autoPlay = true;
        /// <summary>End value of Move, LocalMove, Rotate, LocalRotate and Scale.</summary>
        public Vector3 endValueV3;
        /// <summary>End value of Fade (alpha).</summary>
        public float endValueFloat;

        // Kept outside the component, so an Instantiate'd copy does not share it (Unity does not copy a Tween either).
        private static readonly ConditionalWeakTable<DOTweenAnimation, Tween> tweens = new ConditionalWeakTable<DOTweenAnimation, Tween>();

        private Tween tween
        {
            get { Tween t; return tweens.TryGetValue(this, out t) ? t : null; }
            set { tweens.AddOrUpdate(this, value); }
        }

        void Start()
        {
            // Created on Start, so fields set after AddComponent count; DOPlay/DOPause may have made it already.
            if (tween == null) CreateTween(autoPlay);
        }

        /// <summary>Plays the tween, creating it first if it does not exist (yet or any more).</summary>
        public void DOPlay()
        {
            if (tween == null || tween.killed) CreateTween(true);
            else tween.playing = true;
        }

        public void DOPause()
        {
            if (tween == null) CreateTween(false);
            else tween.playing = false;
        }

        private void CreateTween(bool play)
        {
            Transform t = target != null ? target.transform : transform;
            switch (animationType)
            {
                case DOTweenAnimationType.Move: tween = t.DOMove(endValueV3, duration); break;
                case DOTweenAnimationType.LocalMove: tween = t.DOLocalMove(endValueV3, duration); break;
                case DOTweenAnimationType.Rotate: tween = ShortcutExtensions.DORotate(t, endValueV3, duration); break;
                case DOTweenAnimationType.LocalRotate: tween = t.DOLocalRotate(endValueV3, duration); break;
                case DOTweenAnimationType.Scale: tween = t.DOScale(endValueV3, duration); break;
                case DOTweenAnimationType.Fade:
                    Image image = t.GetComponent<Image>();
                    SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
                    if (image != null) tween = image.DOFade(endValueFloat, duration);
                    else if (sprite != null) tween = sprite.DOFade(endValueFloat, duration);
                    else tween = null;
                    break;
                default: tween = null; break;
            }
            if (tween == null)
            {
                Debug.LogWarning("DOTweenAnimation on " + name + ": nothing to tween");
                return;
            }
            tween.relative = isRelative;
            tween.delayLeft = delay;
            tween.SetEase(easeType).SetLoops(loops, loopType);
            tween.playing = play;
        }
    }
}
