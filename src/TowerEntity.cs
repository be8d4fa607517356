/*
 * When in range, a tower rolls random perks, shows the perk screen if the level is moving, and
 * then stops.
 */
using UnityEngine;

public class TowerEntity : EnemyEntity
{
    public override void InRange()
    {
        GetPerkManager().CreateRandomList();
        if (GetLevelManager().IsMoving())
        {
            GetUIManager().ShowPerkUI();
        }

        Stopped();
    }
}
