/*
 * Plays one expand-and-shrink on its Expandable when initialised, then destroys its own game
 * object 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CriticalText : GameClass
{
    public Expandable expandable;

    public void Initalize(double damage)
    {
        expandable.ExpandAndShrink();

        StartCoroutine(DestroyText());
    }

    IEnumerator DestroyText()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }
}
