using UnityEngine;
using System.Collections;

namespace AldaLix.BeautifulTransitions.Scripts.DisplayItem {

    [HelpURL("http://www.transitions-docs.example/beautiful-transitions/")]
    class DisplayItemHelper {

        /// <summary>
        /// Set the initial state of the game object that is inline with is current setting, with no transition
        /// </summary>
        /// <param name="gameObject"></param>
        public static void SyncActiveStateAnimated(GameObject gameObject) {
            gameObject.GetComponent<Animator>().SetBool("Active", gameObject.activeSelf);
        }

        /// <summary>
        /// Coroutine; it has an effect only when run through StartCoroutine.
        /// </summary>
        public static IEnumerator SetActiveAnimated(GameObject gameObject, bool value) {
            var animator = gameObject.GetComponent<Animator>();
            if (value) {
                gameObject.SetActive(true);
                // Starting from NotActive makes showing always animate in, even if a hide was
                // under way.
                animator.Play("NotActive");
                animator.SetBool("Active", true);
            }
            else {
                // The object is deactivated only after the Animator has left any transition and
                // sits in NotActive. This is checked at each end of frame, so the closing
                // animation plays out in full; a show meanwhile sets Active again and ends the hide.
                animator.SetBool("Active", false);

                var closedStateReached = false;
                while (!closedStateReached) {
                    if (animator.GetBool("Active"))
                        yield break;
                    if (!animator.IsInTransition(0))
                        closedStateReached = animator.GetCurrentAnimatorStateInfo(0).IsName("NotActive");

                    yield return new WaitForEndOfFrame();
                }
                gameObject.SetActive(false);
            }
            
        }
    }
}
