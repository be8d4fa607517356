using UnityEngine;

/// <summary>
/// The quest giver offers a quest when it reaches the party: kill a number of one enemy type for
/// +15% DPS (reward 0) or +15% gold (reward 1). Each army keeps its own quest in save data under
/// "Good" or "Evil" keys. The reward of the last finished quest stays in force until the next one
/// is finished.
/// </summary>
public class QuestManager : GameClass
{
	private const int questNotification = 11;
	private const int dpsReward = 0;
	private const int goldReward = 1;
	private const int minKillTarget = 5;
	private const int maxKillTarget = 15;
	private const double rewardBoost = 0.15;

	void Start()
	{
		GetLevelManager().moving += CheckForQuestGiver;
	}

	void OnDestroy()
	{
		GetLevelManager().moving -= CheckForQuestGiver;
	}

	/// <summary>
	/// The level stops only when the front enemy is in range, so a living quest giver in front
	/// means it has reached the party. Its quest starts at once, because the notification shows
	/// only an active quest; Yes then sends the giver away.
	/// </summary>
	void CheckForQuestGiver()
	{
		if (GetLevelManager().IsMoving())
			return;

		EnemyEntity frontEnemy = GetEntityManager().GetFirstActiveEnemy();
		if (frontEnemy == null || !frontEnemy.IsGameEvent() || frontEnemy.IsDead())
			return;

		if (!IsQuestActive())
			StartQuest();

		GetUIManager().ShowNotification(questNotification);
	}

	/// <summary>
	/// The target is one of the enemy types that can already appear at this distance.
	/// </summary>
	void StartQuest()
	{
		EnemySkin targetSkin = GetEntityManager().enemyBase.GetEnemySkinBasedOnDistance(0);

		SaveQuestData("QuestType", (int)QuestType.KillX);
		SaveQuestData("QuestKillTarget", (int)targetSkin.enemyID);
		SaveQuestData("QuestTarget", Random.Range(minKillTarget, maxKillTarget + 1));
		SaveQuestData("QuestCurrent", 0);
		SaveQuestData("QuestReward", Random.Range(dpsReward, goldReward + 1));
		SaveQuestData("QuestActive", 1);

		GetUIManager().coreUI.UpdateQuestPanel();
	}

	public void ProgressQuest()
	{
		if (!IsQuestActive())
			return;

		SaveQuestData("QuestCurrent", GetQuestCurrent() + 1);

		if (GetQuestCurrent() >= GetQuestTarget())
			CompleteQuest();

		GetUIManager().coreUI.UpdateQuestPanel();
	}

	void CompleteQuest()
	{
		SaveQuestData("QuestActive", 0);
		// The earned reward is kept apart from the quest, so the next quest can be offered
		// without losing it.
		SaveQuestData("QuestEarnedReward", GetQuestReward() + 1);

		if (GetQuestReward() == dpsReward)
			GetMessageManager().RequestNewMessage("Quest complete! +15% DPS");
		else
			GetMessageManager().RequestNewMessage("Quest complete! +15% gold");
	}

	public bool IsQuestActive()
	{
		return GetQuestData("QuestActive") == 1;
	}

	/// <summary>
	/// A QuestType value; 1 is KillX.
	/// </summary>
	public int GetQuestType()
	{
		return GetQuestData("QuestType");
	}

	/// <summary>
	/// The EnemyID, as an int, of the enemies to kill.
	/// </summary>
	public int GetQuestKillTarget()
	{
		return GetQuestData("QuestKillTarget");
	}

	public int GetQuestTarget()
	{
		return GetQuestData("QuestTarget");
	}

	public int GetQuestCurrent()
	{
		return GetQuestData("QuestCurrent");
	}

	public int GetQuestReward()
	{
		return GetQuestData("QuestReward");
	}

	public EnemySkin GetQuestSkin()
	{
		return GetEntityManager().enemyBase.GetEnemySkinBasedOnID((EnemyID)GetQuestKillTarget());
	}

	public Skeleton GetQuestSkeleton()
	{
		return GetQuestSkin().GetSkeleton();
	}

	/// <summary>
	/// Fractions to add to the multipliers: 0.15 while the army's last finished quest paid that
	/// reward, otherwise 0.
	/// </summary>
	public double GetQuestDPSBoost()
	{
		if (GetQuestData("QuestEarnedReward") == dpsReward + 1)
			return rewardBoost;

		return 0;
	}

	public double GetQuestGoldBoost()
	{
		if (GetQuestData("QuestEarnedReward") == goldReward + 1)
			return rewardBoost;

		return 0;
	}

	void SaveQuestData(string key, int value)
	{
		GetSaveManager().SaveData(GetArmyName() + key, value);
	}

	int GetQuestData(string key)
	{
		return GetSaveManager().GetSaveData(GetArmyName() + key);
	}

	string GetArmyName()
	{
		if (InVillainMode())
			return "Evil";

		return "Good";
	}
}
