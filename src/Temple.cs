/*
 * Draws three temple stacks from the levels of the first three location-1 research entries. Each
 * stack shows one block per level with its curse marker on top, and the marker shows only once
 * that research is unlocked. The stacks redraw whenever the research manager raises its upgrade
 * event.
 */
using UnityEngine;

public class Temple : GameClass
{
    public Transform[] stack1;
    public Transform curse1;

    public Transform[] stack2;
    public Transform curse2;

    public Transform[] stack3;
    public Transform curse3;

    void Awake()
    {
        // Subscribing and drawing at once keeps the temple in step with upgrades made both before
        // and after it appears.
        GetResearchManager().upgradeResearchOrSpell += UpdateTemple;
        UpdateTemple();
    }

    void OnDestroy()
    {
        GetResearchManager().upgradeResearchOrSpell -= UpdateTemple;
    }

    void OnEnable()
    {
        GetResearchManager().upgradeResearchOrSpell += UpdateTemple;
        UpdateTemple();
    }

    void OnDisable()
    {
        GetResearchManager().upgradeResearchOrSpell -= UpdateTemple;
    }

    public void UpdateTemple()
    {
        PositionStack(stack1, curse1, GetResearchManager().GetLocation1ResearchByOrder(0).GetLevel());
        PositionStack(stack2, curse2, GetResearchManager().GetLocation1ResearchByOrder(1).GetLevel());
        PositionStack(stack3, curse3, GetResearchManager().GetLocation1ResearchByOrder(2).GetLevel());

        if (GetResearchManager().GetLocation1ResearchByOrder(0).IsUnlocked())
        {
            curse1.gameObject.SetActive(true);
        } 
        else
        {
            curse1.gameObject.SetActive(false);
        }

        if (GetResearchManager().GetLocation1ResearchByOrder(1).IsUnlocked())
        {
            curse2.gameObject.SetActive(true);
        } 
        else
        {
            curse2.gameObject.SetActive(false);
        }

        if (GetResearchManager().GetLocation1ResearchByOrder(2).IsUnlocked())
        {
            curse3.gameObject.SetActive(true);
        } 
        else
        {
            curse3.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Blocks below the level are shown and the rest hidden, and the curse rises 0.5 per level:
    /// level 3 shows blocks 0 to 2 and sets the curse at y 1.5. A level above the array length
    /// shows every block while the curse keeps rising.
    /// </summary>
    public void PositionStack(Transform[] newStack, Transform newCurse, int level)
    {
        for (int loop = 0; loop < newStack.Length; loop++)
        {
            if (loop < level)
            {
                newStack[loop].gameObject.SetActive(true);
            } 
            else
            {
                newStack[loop].gameObject.SetActive(false);
            }
        }

        newCurse.localPosition = new Vector3(newCurse.localPosition.x, level * 0.5f, newCurse.localPosition.z);
    }
}
