// Stand-in for DOTween's shortcuts (ShortcutExtensions on Transform, DOTweenModuleUI on Image): each reads its start
// value when it first plays and moves the property linearly to the end value.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, duration, () => { Vector3 s = target.position; return p => target.position = Vector3.Lerp(s, endValue, p); });
        }

        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float s = target.position.x;
                return p => { Vector3 v = target.position; v.x = Mathf.Lerp(s, endValue, p); target.position = v; };
            });
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float s = target.position.y;
                return p => { Vector3 v = target.position; v.y = Mathf.Lerp(s, endValue, p); target.position = v; };
            });
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float s = target.localPosition.x;
                return p => { Vector3 v = target.localPosition; v.x = Mathf.Lerp(s, endValue, p); target.localPosition = v; };
            });
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 end = new Vector3(endValue, endValue, endValue);
            return new Tween(target, duration, () => { Vector3 s = target.localScale; return p => target.localScale = Vector3.Lerp(s, end, p); });
        }

        public static Tween DOScaleX(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float s = target.localScale.x;
                return p => { Vector3 v = target.localScale; v.x = Mathf.Lerp(s, endValue, p); target.localScale = v; };
            });
        }

        // Moves straight to endValue while numJumps arcs of height jumpPower are added to y.
        public static Tween DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here, so positions stay fractional; in DOTween,
            // snapping set to true rounds the tweened values to whole numbers.
            return new Tween(target, duration, () =>
            {
                Vector3 s = target.position;
                return p =>
                {
                    float q = p * numJumps % 1;
                    Vector3 v = Vector3.Lerp(s, endValue, p);
                    v.y += jumpPower * 4 * q * (1 - q);
                    target.position = v;
                };
            });
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tween DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Mathf.Clamp01(endValue);
            return new Tween(target, duration, () => { float s = target.fillAmount; return p => target.fillAmount = Mathf.Lerp(s, endValue, p); });
        }

        public static Tween DOColor(this Image target, Color endValue, float duration)
        {
            return new Tween(target, duration, () => { Color s = target.color; return p => target.color = Color.Lerp(s, endValue, p); });
        }
    }
}
