/*
 * Plain data holder pairing an enemy ID and creature traits with a skeleton, which GetSkeleton
 * returns.
 */
using UnityEngine;

public class EnemySkin : GameClass
{
    public Skeleton skeleton;
    
    public EnemyID enemyID;

    public CreatureGender gender;
    public CreatureRace race;
    public CreatureRole role;
        
    public Skeleton GetSkeleton()
    {
        return skeleton;
    }


}
