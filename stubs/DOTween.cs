// Stand-in for the DG.Tweening shortcut DOMove: moves a transform to a point over a duration,
// frame by frame, in a coroutine on a runner component of the transform's own GameObject.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOMove(this Transform target, Vector3 endValue, float duration)
        {
            TweenRunner runner = target.gameObject.GetComponent<TweenRunner>();
            if (runner == null)
            {
                runner = target.gameObject.AddComponent<TweenRunner>();
            }
            runner.StartCoroutine(Move(target, endValue, duration));
        }

        private static IEnumerator Move(Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            float time = 0f;
            while (time < duration)
            {
                yield return null;
                time += Time.deltaTime;
                target.position = Vector3.Lerp(start, endValue, Mathf.Min(time / duration, 1f));
            }
            target.position = endValue;
        }
    }

    public class TweenRunner : MonoBehaviour
    {
    }
}
