using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AldaLix.BeautifulTransitions.Scripts.Helper
{

    [HelpURL("http://www.transitions-docs.example/beautiful-transitions/")]
    public class ShakeHelper {

        /// <summary>
        /// Instance IDs of transforms now shaking, with the time each shake ends; a second Shake on
        /// the same transform before then ends at once.
        /// </summary>
        private static readonly Dictionary<int, float> ActiveShakes = new Dictionary<int, float>(2);

        public static IEnumerator Shake(Transform transform, float duration, Vector3 range, float decayStart = 1f)
        {
            float shakeEnd;
            if (ActiveShakes.TryGetValue(transform.GetInstanceID(), out shakeEnd) && shakeEnd > Time.time) yield break;
            ActiveShakes[transform.GetInstanceID()] = Time.time + duration;

            Vector3 originalPosition = transform.localPosition;
            var randomAngle = Random.Range(0, 361);
            var decay = 0f;
            // A decayStart of 1 means no fade. Otherwise the offset fades linearly from decayStart
            // to the end: with 0.5, decay is 0 at half-time and 0.5 at three quarters, halving the
            // offset.
            var decayFactor = Mathf.Approximately(decayStart, 1f) ? 0f : 1f / (1f - decayStart);

            float elapsedTime = 0;
            while (elapsedTime < duration)
            {
                if (transform.gameObject != null)
                {
                    var percentComplete = elapsedTime / duration;
                    if (percentComplete >= decayStart)
                        decay = 1f - decayFactor + decayFactor * percentComplete;

                    // Roughly reverses direction each frame (180 ± 60 degrees).
                    randomAngle += 180 + Random.Range(-60, 60);
                    var sinAngle = Mathf.Sin(randomAngle * Mathf.Deg2Rad);
                    var cosAngle = Mathf.Cos(randomAngle * Mathf.Deg2Rad);

                    var offset = new Vector3(
                        cosAngle * sinAngle * range.x,
                        sinAngle * sinAngle * range.y,
                        cosAngle * range.z
                        );

                    var target = originalPosition + offset * (1 - decay);

                    transform.localPosition = target;
                }
                yield return null;
                elapsedTime += Time.deltaTime;
            }
            // The start position is restored and the ID released only when the loop runs to the
            // end; a shake stopped early keeps its ID only until its planned end.
            transform.localPosition = originalPosition;

            ActiveShakes.Remove(transform.GetInstanceID());
        }
    }
}
