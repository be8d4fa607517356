/*
 * An Expandable whose own empty Start adds no behaviour.
 */
using UnityEngine;

public class ShrinkableButton : Expandable
{

    void Start()
    {

    }

}
