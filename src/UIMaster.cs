/*
 * Base for a panel that switches its mainPanel object on and off and offers an UpdatePanel hook
 * that subclasses override to redraw.
 */
using UnityEngine;

public class UIMaster : GameClass
{
    public Transform mainPanel;

    public void ShowMainPanel()
    {
        mainPanel.gameObject.SetActive(true);
    }

    public void HideMainPanel()
    {
        mainPanel.gameObject.SetActive(false);
    }

    public virtual void UpdatePanel()
    {

    }
}
