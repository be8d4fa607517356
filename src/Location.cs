using UnityEngine;

public class Location : GameClass
{
    //Attributes
    public LocationID locationID;
    public string locationName;
    public Background locationBackground;
    public AchievementID achievementID;
    public int locationDistance;
    public Vector3 startPosition = new Vector3(3, 0, 0);
    public AudioClip locationClip;
    //Methods
    //Get the location distance, checks if the location is the battleground
    public int GetLocationDistance()
    {
        // Battle locations take their distance from the game manager, so locationDistance is
        // ignored for EvilBattle and GoodBattle.
        if (locationID == LocationID.EvilBattle || locationID == LocationID.GoodBattle)
        {
            return GetGameManager().GetBattleDistance();
        }
        return locationDistance;
    }
    //Check if the location is unlocked
    public bool IsLocationUnlocked()
    {
        // The save key is the location ID name plus "Unlocked". Any stored value other than 1,
        // including 0, reads as locked.
        if (GetSaveManager().GetSaveData(locationID.ToString() + "Unlocked")==1)
        {
            return true;
        }
        return false;
    }
    //Check if the location is already being visited
    public bool IsLocationPressed()
    {
        if (GetSaveManager().GetSaveData(locationID.ToString() + "Pressed") == 1)
        {
            return true;
        }
        return false;
    }
    //check if the user should have completed an achievement by now
    public void CheckAchievement()
    {
        if (IsLocationUnlocked())
        {
            GetAchievementManager().CompleteAchievement(achievementID, 1);
        }
    }
    //Note that the location is being visited
    public void PressLocation()
    {
        GetSaveManager().SaveData(locationID.ToString() + "Pressed", 1);
    }
    //Note that the location has been unlocked
    public void UnlockLocation()
    {
        GetSaveManager().SaveData(locationID.ToString() + "Unlocked", 1);
        // This must follow the save, because CheckAchievement only completes the achievement while
        // the unlocked flag reads 1.
        CheckAchievement();
    }

    public void LockLocation()
    {
        GetSaveManager().SaveData(locationID.ToString() + "Unlocked", 0);
        // Locking also clears the pressed flag, so a relocked location no longer reads as visited.
        UnPressLocation();
    }

    public void UnPressLocation()
    {
        GetSaveManager().SaveData(locationID.ToString() + "Pressed", 0);
    }
}
