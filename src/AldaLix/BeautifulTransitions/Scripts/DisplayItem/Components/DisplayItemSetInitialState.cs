/*
 * On Start, copies the object's own active flag into its Animator's Active bool, aligning the
 * animator with current visibility.
 */
using UnityEngine;

namespace AldaLix.BeautifulTransitions.Scripts.DisplayItem.Components
{
    [HelpURL("http://www.transitions-docs.example/beautiful-transitions/")]
    [RequireComponent(typeof(Animator))]
    public class DisplayItemSetInitialState : MonoBehaviour
    {
        void Start()
        {
            DisplayItemHelper.SyncActiveStateAnimated(gameObject);
        }
    }
}
