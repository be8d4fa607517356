/*
 * Drives one modal notification screen that is reused for many different prompts. Callers pick a
 * mode through one of the Initialize methods. Each stores the mode number and any context it needs
 * (gold amount, hero, research, item or location), then calls UpdatePanel. UpdatePanel hides every
 * sub-panel through TurnOffPanels, then enables and fills only the panel and buttons that mode
 * needs. The yes and cheat handlers read the same stored mode to decide what to do, and most
 * branches finish through ReturnToGame. Stored context persists between notifications until an
 * Initialize call overwrites it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class NotificationUI : UIMaster
{

	public Expandable expandable;

	public Transform notificationGoldHolder;



	public Transform goodPositiveSayings;
	public Transform evilPositiveSayings;
	public Transform goodNegativeSayings;
	public Transform evilNegativeSayings;

	public Transform offlineGoldPanel;
	public Transform beatenByBossPanel;
	public Transform swapArmiesPanel;
	public Transform unlockHeroPanel;
	public Transform generalPanel;
	public Transform membershipPanel;
	public Transform questPanel;
	public Transform itemPanel;
	public Transform gemPanel;


	public Text offlineGoldAmountText;
	public UICharacterIcon characterIcon;
	public UICharacterIcon swapArmiesIcon;
	public UICharacterIcon unlockHeroIcon;
	public UICharacterIcon questEnemyIcon;


	public Text offlineGold;
	public Text currentAmountText;
	public Text swapArmiesText;
	public Text swapArmiesBonus;
	public Text unlockHeroName;
	public Text unlockHeroCost;
	public Text unlockHeroDesc;
	public Text unlockHeroClass;
	public Text generalText;

	public RectTransform yesButtonTransform;
	public RectTransform noButtonTransform;
	public Button yesButton;
	public Button noButton;
	public Button cheatButton;

	public Text membershipMainText;
	public Text membershipDaysText;
	public Text membershipGemsText;

	public Text questText;
	public Text questReward;

	public Text itemNameText;
	public Text itemDescText;
	public Text itemTypeText;
	public Text itemRarityText;
	public Image itemSprite;

	public Text confirmText;

	public Text gemPanelText;
	public Text gemPanelCost;


	/// <summary>
	/// Mode numbers are passed in by callers, so each value must stay unique and match what they
	/// send.
	/// </summary>
	private const int beatenByBossMode = 1;
	private const int offlineGoldMode = 2;
	private const int swapArmies = 3;
	private const int unlockHero = 4;
	private const int notEnoughGems = 5;
	private const int researchActive = 6;
	private const int battle = 7;
	private const int notEnoughBattlePoints = 8;
	private const int membership = 9;
	private const int notEnoughGold = 10;
	private const int quest = 11;
	private const int higherDPS = 12;
	private const int speedResearch = 13;
	private const int itemDetails = 14;
	private const int refreshItemShop = 15;
	private const int refreshBattleDistance = 16;


	private bool watched;
	/// <summary>
	/// Current mode number, compared against the constants above. It selects both the layout built
	/// in UpdatePanel and the action taken by the button handlers.
	/// </summary>
	private int notification;
	private double amountOfGold;
	private bool swappedArmy;

	/// <summary>
	/// These context fields are overwritten only by the Initialize call for their own mode. A later
	/// notification of another mode leaves the older values in place.
	/// </summary>
	private PlayerEntity activeEntity;
	private Location activeLocation;

	/// <summary>
	/// Held as doubles although InitializeMemberMessage receives ints; they are only used for
	/// display.
	/// </summary>
	private double amountOfGems;
	private double amountOfDays;

	private Research activeResearch;
	private Item activeItem;

	/// <summary>
	/// True when the item panel offers the item of the day for purchase. False when it offers to
	/// use an item.
	/// </summary>
	private bool purchaseItemOfTheDay;



	/// <summary>
	/// Acts on the stored mode. Modes with no branch of their own, such as offline gold or not
	/// enough gold, just close through ReturnToGame.
	/// </summary>
	public void PressYesButton()
	{
		if (notification == quest)
		{
			// Accepting a quest kills the first active enemy only when it is a game event; any
			// other enemy is left alive.
			if (GetEntityManager().GetFirstActiveEnemy().IsGameEvent())
			{
				GetEntityManager().GetFirstActiveEnemy().SetDead();

			}
			ReturnToGame();
		}
		else if (notification == swapArmies)
		{
			GetGameManager().ChangeArmy();
			ReturnToGame();
			// The distance is checked after the army change and the return. Post checks are
			// unlocked only at distance zero, and the core buttons are then refreshed for the new
			// army.
			if (GetGameManager().GetDistance() == 0)
			{
				GetEntityManager().GetPrimaryPlayer().UnlockPostChecks();
			}
			GetUIManager().coreUI.SetButtons();
		}
		else if (notification == unlockHero)
		{

			if (activeEntity != null)
			{
				activeEntity.Unlock(false);
			}
			ReturnToGame();

		}
		else if (notification == notEnoughGems)
		{
			// Opens the purchase screen and does not call ReturnToGame.
			GetUIManager().ShowMTXUI();
		}
		else if (notification == battle)
		{
			// Shows the core UI directly, without ReturnToGame's message check, and only then
			// starts the battle.
			GetUIManager().ShowCoreUI();
			GetLevelManager().StartBattle();
		}
		else if (notification == higherDPS)
		{

			GetGameManager().ShowVidForDPSBoost();
			ReturnToGame();

		}
		else if (notification == speedResearch)
		{

			if (activeResearch != null)
			{
				GetResearchManager().SpeedResearch(activeResearch);
			}

		}
		else if (notification == itemDetails)
		{
			if (purchaseItemOfTheDay)
			{
				// Affordability is read before Purchase runs. The panel therefore closes only when
				// the player could pay at the moment of pressing; otherwise it stays open.
				bool close = false;

				if (activeItem.CanAfford())
				{
					close = true;
				}

				if (activeItem != null)
				{
					activeItem.Purchase(true);
				}

				if (close)
				{
					ReturnToGame();
				}
			}
			else
			{
				if (activeItem != null)
				{
					activeItem.UseItem();
				}
				ReturnToGame();
			}

		}
		else if (notification == refreshItemShop)
		{
			bool success = false;

			// The gem balance is read before ConfirmRefreshItemOfTheDay runs, and with fewer than
			// 10 gems the panel stays open. The 10 must match the cost text set in UpdatePanel.
			if (GetGameManager().GetGems() >= 10)
			{
				success = true;
			}

			GetItemManager().ConfirmRefreshItemOfTheDay();
			if (success)
			{
				ReturnToGame();
			}
		}
		else if (notification == refreshBattleDistance)
		{
			bool success = false;

			// Same pattern as the shop refresh: the balance is read before ResetDistance, and the
			// panel closes only with at least 250 gems. The 250 must match the cost text shown.
			if (GetGameManager().GetGems() >= 250)
			{
				success = true;
			}
			GetGameManager().ResetDistance();
			if (success)
			{
				ReturnToGame();
			}
		}
		else
		{

			ReturnToGame();
		}
	}

	/// <summary>
	/// Only the swap armies mode reacts here, and the cheat button is made visible only while the
	/// kill target is unmet. At least 50 gems are required; with fewer, the not enough gems prompt
	/// is shown.
	/// </summary>
	public void PressCheatbutton()
	{
		if (notification == swapArmies)
		{
			if (GetGameManager().GetGems() >= 50)
			{
				GetGameManager().ChangeArmyCheat();
				ReturnToGame();
				// Same follow-up as the regular swap in PressYesButton: unlock post checks at
				// distance zero, then refresh the core buttons.
				if (GetGameManager().GetDistance() == 0)
				{
					GetEntityManager().GetPrimaryPlayer().UnlockPostChecks();
				}

				GetUIManager().coreUI.SetButtons();
			}
			else
			{
				GetUIManager().ShowNotification(notEnoughGems, 0, false);
			}
		}
	}
   
	/// <summary>
	/// Closes the notification. If TryToShowMessage returns true, the other message it showed takes
	/// over; the core UI comes back only when it returns false.
	/// </summary>
	private void ReturnToGame()
	{

		if (!GetGameManager().TryToShowMessage())
		{
			GetUIManager().ShowCoreUI();
		}
	}

	public void PressNoButton()
	{
		ReturnToGame();
	}

	/// <summary>
	/// Each Initialize method stores its context before calling UpdatePanel, because UpdatePanel
	/// reads those fields straight away.
	/// </summary>
	public void InitializeResearchMessage(int newNotification, Location newLocation)
	{
		activeLocation = newLocation;
		notification = newNotification;
		UpdatePanel();
	}

	public void InitializeUnlockMessage(int newNotification, PlayerEntity newActiveEntity)
	{
		activeEntity = newActiveEntity;
		notification = newNotification;
		UpdatePanel();
	}

	public void InitializeSpeedResearchMessage(int newNotification, Research newActiveResearch)
	{
		activeResearch = newActiveResearch;
		notification = newNotification;
		UpdatePanel();
	}

	/// <summary>
	/// The gold amount and the swapped flag are read only by the offline gold layout.
	/// </summary>
	public void InitializeMessage(int newNotification, double newAmountOfGold, bool newSwappedArmy)
	{
		notification = newNotification;
		amountOfGold = newAmountOfGold;
		swappedArmy = newSwappedArmy;
		UpdatePanel();
	}

	public void InitializeMemberMessage(int newNotification, int newAmountOfGems, int newAmountofDays)
	{
		notification = newNotification;
		amountOfGems = newAmountOfGems;
		amountOfDays = newAmountofDays;
		UpdatePanel();

	}

	public void InitializeItemDetailsMessage(int newNotification, Item newActiveItem, bool newPurchaseItemOfTheDay)
	{
		purchaseItemOfTheDay = newPurchaseItemOfTheDay;
		activeItem = newActiveItem;
		notification = newNotification;
		UpdatePanel();
	}


	/// <summary>
	/// Rebuilds the whole notification for the stored mode, and the order matters. First the
	/// character and sayings are set, then the buttons and panels are reset, then the mode branch
	/// enables what it needs. Last, the shared swap label and gold counter are refreshed.
	/// </summary>
	public override void UpdatePanel()
	{
		bool badMood = false;
		// Failure and refusal modes (1, 5, 6, 8 and 10) count as a bad mood and show the negative
		// sayings. The single | evaluates every comparison but gives the same result as ||.
		if (notification == beatenByBossMode | notification == notEnoughGold | notification == notEnoughBattlePoints | notification == notEnoughGems | notification == researchActive)
		{
			badMood = true;
		}


		// Exactly one of the four sayings groups ends up active. The villain side takes the devil
		// icon and the evil sayings; the other side takes the genie and the good sayings.
		if (InVillainMode())
		{
			characterIcon.SetImage(GetEntityManager().devilSkeleton);
			if (badMood)
			{
				evilPositiveSayings.gameObject.SetActive(false);
				evilNegativeSayings.gameObject.SetActive(true);
			}
			else
			{
				evilPositiveSayings.gameObject.SetActive(true);
				evilNegativeSayings.gameObject.SetActive(false);
			}

			goodPositiveSayings.gameObject.SetActive(false);
			goodNegativeSayings.gameObject.SetActive(false);
		}
		else
		{
			characterIcon.SetImage(GetEntityManager().genieSkeleton);


			if (badMood)
			{
				goodPositiveSayings.gameObject.SetActive(false);
				goodNegativeSayings.gameObject.SetActive(true);
			}
			else
			{
				goodPositiveSayings.gameObject.SetActive(true);
				goodNegativeSayings.gameObject.SetActive(false);
			}

			evilPositiveSayings.gameObject.SetActive(false);
			evilNegativeSayings.gameObject.SetActive(false);
		}

		// Reset on every update because the swap armies branch may have disabled yes on an earlier
		// showing.
		yesButton.interactable = true;


		// Hides every panel plus the no and cheat buttons, and centres yes. A mode that moves none
		// of these ends up with a single centred button.
		TurnOffPanels();

		if (notification == beatenByBossMode)
		{
			beatenByBossPanel.gameObject.SetActive(true);
			confirmText.text = "Continue";
		}

		else if (notification == offlineGoldMode)
		{
			offlineGoldPanel.gameObject.SetActive(true);
			offlineGoldAmountText.text = ConvertNumberToNiceNumber(amountOfGold);

			if (swappedArmy)
			{
				offlineGold.text = "While with your other army you earned...";
			}
			else
			{
				offlineGold.text = "While you were offline you earned...";
			}
			confirmText.text = "Continue";
			notificationGoldHolder.gameObject.SetActive(true);
		}
		else if (notification == swapArmies)
		{
			swapArmiesPanel.gameObject.SetActive(true);
			noButton.gameObject.SetActive(true);

			// Below the kill target, yes is disabled and placed at -130, no sits at the centre,
			// and the cheat button appears.
			if (GetGameManager().GetKillCount() < GetGameManager().GetKillCountTarget())
			{

				yesButton.interactable = false;
				swapArmiesBonus.text = "Kill " + GetGameManager().GetKillCountTarget().ToString("N0") + " enemies first";
				yesButtonTransform.anchoredPosition = new Vector2(-130, 0);
				noButtonTransform.anchoredPosition = new Vector2(0, 0);
				cheatButton.gameObject.SetActive(true);

			}
			else
			{
				// The bonus shown is (swap modifier + 0.20) × 100, rounded by N0. A modifier of
				// 0.30 gives 0.50 × 100 = "+50% dps".
				swapArmiesBonus.text = "+" + ((GetGameManager().GetSwapModifier() + 0.20f) * 100).ToString("N0") + "% <size=25>dps</size> for both armies";
				yesButtonTransform.anchoredPosition = new Vector2(-75, 0);
				noButtonTransform.anchoredPosition = new Vector2(70, 0);
			}

			// The icon lookup receives true when the player is on the good side, that is, not in
			// villain mode.
			bool inGoodArmy = false;

			if (!InVillainMode())
			{
				inGoodArmy = true;
			}
			swapArmiesIcon.SetImage(GetEntityManager().GetFirstPlayerSkeleton(inGoodArmy));

			confirmText.text = "Swap armies?";
		}

		else if (notification == unlockHero)
		{
			unlockHeroPanel.gameObject.SetActive(true);
			noButton.gameObject.SetActive(true);
			noButtonTransform.anchoredPosition = new Vector2(75, 0);
			yesButtonTransform.anchoredPosition = new Vector2(-75, 0);
			// activeEntity is read here without a null check, so InitializeUnlockMessage must
			// supply a hero for this mode.
			unlockHeroName.text = activeEntity.entityName;
			unlockHeroCost.text = "-" + ConvertNumberToNiceNumber(activeEntity.GetUnlockCost());
			unlockHeroIcon.SetImage(activeEntity.GetSkeleton());
			unlockHeroDesc.text = activeEntity.GetPlayerDesc();
			unlockHeroClass.text = activeEntity.GetPlayerCLass();
			confirmText.text = "Unlock?";
		}

		else if (notification == notEnoughGems)
		{
			generalPanel.gameObject.SetActive(true);
			noButton.gameObject.SetActive(true);
			noButtonTransform.anchoredPosition = new Vector2(75, 0);
			yesButtonTransform.anchoredPosition = new Vector2(-75, 0);
			generalText.text = "You don't have enough gems, wanna get some more?";
			confirmText.text = "Get more gems?";

		}
		else if (notification == researchActive)
		{
			generalPanel.gameObject.SetActive(true);
			// The barracks gets its own wording; other locations insert their name. With no
			// location, the general text keeps whatever it last showed.
			if (activeLocation != null)
			{
				if (activeLocation.locationID == LocationID.GoodBarracks)
				{
					generalText.text = "You can only hire one soldier at a time at the barracks.";
				}
				else
				{
					generalText.text = "You can only research one tech at a time at the " + activeLocation.locationName + ".";
				}



			}
			confirmText.text = "Continue";
		}
		else if (notification == battle)
		{
			generalPanel.gameObject.SetActive(true);
			generalText.text = "Battle to prestige!\n\nAll gold, heroes and spells will be reset.";
			yesButtonTransform.anchoredPosition = new Vector2(-75, 0);
			noButton.gameObject.SetActive(true);
			noButtonTransform.anchoredPosition = new Vector2(75, 0);
			confirmText.text = "Battle?";
		}
		else if (notification == notEnoughBattlePoints)
		{

			generalPanel.gameObject.SetActive(true);
			if (InVillainMode())
			{
				generalText.text = "Not enough skulls! \n\nSkulls from bosses are only claimed after a battle.";
			}
			else
			{
				generalText.text = "Not enough hearts! \n\nHearts from bosses are only claimed after a battle.";
			}

			confirmText.text = "Continue";

		}
		else if (notification == membership)
		{
			membershipPanel.gameObject.SetActive(true);
			membershipMainText.text = "Here's your daily gems";
			// The main text defaults to the daily gems line and is replaced only when no days
			// remain. A count of exactly 1 uses the singular label.
			if (amountOfDays == 0)
			{
				membershipMainText.text = "You've claimed the last of your daily gems";
				membershipDaysText.text = "No<size=30> days left</size>";
			}
			else if (amountOfDays == 1)
			{
				membershipDaysText.text = amountOfDays + "<size=30> day left</size>";
			}
			else
			{
				membershipDaysText.text = amountOfDays + "<size=30> days left</size>";
			}
			// N0 adds group separators; for example, 1500 becomes +1,500 under an English culture.
			membershipGemsText.text = "+" + amountOfGems.ToString("N0");
			confirmText.text = "Continue";
		}
		else if (notification == notEnoughGold)
		{
			generalPanel.gameObject.SetActive(true);
			yesButtonTransform.anchoredPosition = new Vector2(0, 0);
			generalText.text = "You don't have enough gold.";
			confirmText.text = "Continue";
		}
		else if (notification == quest)
		{
			// With no active quest nothing is enabled, so every panel stays hidden from
			// TurnOffPanels.
			if (GetQuestManager().IsQuestActive())
			{
				questPanel.gameObject.SetActive(true);
				yesButtonTransform.anchoredPosition = new Vector2(0, 0);


				EnemySkin questSkin = GetQuestManager().GetQuestSkin();


				if (InVillainMode())
				{
					questText.text = "Max, I have work for you. Kill " + GetQuestManager().GetQuestTarget().ToString() + " of these.";
				}
				else
				{
					questText.text = "Ivan, I command you to kill " + GetQuestManager().GetQuestTarget().ToString() + " of these guys.";
				}
				// A reward code of 0 is shown as DPS; any other value is shown as gold.
				if (GetQuestManager().GetQuestReward() == 0)
				{
					questReward.text = "+15% DPS";
				}
				else
				{
					questReward.text = "+15% gold";
				}

				questEnemyIcon.SetImage(questSkin.GetSkeleton());
				// Overwrites the devil or genie icon set at the top of UpdatePanel with the quest
				// giver's skin at distance 0. That earlier step must therefore run first.
				characterIcon.SetImage(GetEntityManager().questGiverBase.GetEnemySkinBasedOnDistance(0).GetSkeleton());


				confirmText.text = "Start Quest";
			}

		}
		else if (notification == higherDPS)
		{
			generalPanel.gameObject.SetActive(true);
			generalText.text = "Watch a video to increase both army's DPS by +50% for 4 hours.";
			yesButtonTransform.anchoredPosition = new Vector2(-75, 0);
			noButton.gameObject.SetActive(true);
			noButtonTransform.anchoredPosition = new Vector2(75, 0);

			confirmText.text = "Watch video?";

		}
		else if (notification == speedResearch)
		{

			if (activeResearch != null)
			{
				// Reuses the membership panel. Its days text shows the remaining research time,
				// and its gems text shows the gem cost with a minus sign.
				membershipPanel.gameObject.SetActive(true);
				membershipMainText.text = "Complete " + activeResearch.researchName + " instantly.";

				membershipDaysText.text = GetGameManager().ConvertIntToTime(activeResearch.GetCurrentResearchTime(), displayStyle.Days);
				membershipGemsText.text = "-" + GetResearchManager().CalculateGemCost(activeResearch).ToString("N0");
				yesButtonTransform.anchoredPosition = new Vector2(-75, 0);
				noButton.gameObject.SetActive(true);
				noButtonTransform.anchoredPosition = new Vector2(75, 0);
				confirmText.text = "Speed up?";
			}

		}
		else if (notification == itemDetails)
		{
			if (activeItem != null)
			{
				itemPanel.gameObject.SetActive(true);

				itemNameText.text = activeItem.itemName;
				itemDescText.text = activeItem.GetDesc();


				// When buying, the label shows the price by cost type, and win-cost items are
				// simply claimed. When using an owned item, yes is labelled by item type.
				if (purchaseItemOfTheDay)
				{
					if (activeItem.costType == CostsType.Gold)
					{
						confirmText.text = "Buy? (" + ConvertNumberToNiceNumber(activeItem.GetCost()) + " gold)";
					}
					else if (activeItem.costType == CostsType.Gems)
					{
						confirmText.text = "Buy? (" + ConvertNumberToNiceNumber(activeItem.GetCost()) + " gems)";
					}
					else if (activeItem.costType == CostsType.Wins)
					{
						confirmText.text = "Claim";
					}
				}
				else
				{
					if (activeItem.itemType == ItemType.Active)
					{
						confirmText.text = "Activate Item?";
					}
					else if (activeItem.itemType == ItemType.Consumable)
					{
						confirmText.text = "Consume Item?";
					}
					else if (activeItem.itemType == ItemType.Passive)
					{
						confirmText.text = "Passive Effect";
					}
				}


				itemSprite.sprite = activeItem.itemIcon;
				itemTypeText.text = activeItem.GetActiveText();
				itemRarityText.text = activeItem.GetRarityText();

				yesButtonTransform.anchoredPosition = new Vector2(-75, 0);
				noButton.gameObject.SetActive(true);
				noButtonTransform.anchoredPosition = new Vector2(75, 0);
			}

		}
		else if (notification == refreshItemShop)
		{
			gemPanel.gameObject.SetActive(true);
			gemPanelText.text = "Refresh the shop instantly";
			// The cost shown must agree with the 10-gem check in PressYesButton.
			gemPanelCost.text = "-10";


			yesButtonTransform.anchoredPosition = new Vector2(-75, 0);
			noButton.gameObject.SetActive(true);
			noButtonTransform.anchoredPosition = new Vector2(75, 0);
			confirmText.text = "Refresh";
		}
		else if (notification == refreshBattleDistance)
		{
			gemPanel.gameObject.SetActive(true);
			gemPanelText.text = "Reset your battle distance back to 300";
			// The cost shown must agree with the 250-gem check in PressYesButton.
			gemPanelCost.text = "-250";


			yesButtonTransform.anchoredPosition = new Vector2(-75, 0);
			noButton.gameObject.SetActive(true);
			noButtonTransform.anchoredPosition = new Vector2(75, 0);
			confirmText.text = "Reset";
		}

		// These run for every mode, so the swap label and gold counter are current whenever the
		// notification opens.
		if (InVillainMode())
		{
			swapArmiesText.text = "Swap Armies and Play as the Good Guys";
		}
		else
		{
			swapArmiesText.text = "Swap Armies and Play as the Bad Guys";
		}
		currentAmountText.text = ConvertNumberToNiceNumber(GetGameManager().GetGold());

	}

	/// <summary>
	/// Only the offline gold mode re-enables the gold holder, so it stays hidden for every other
	/// mode.
	/// </summary>
	public void TurnOffPanels()
	{
		notificationGoldHolder.gameObject.SetActive(false);
		beatenByBossPanel.gameObject.SetActive(false);
		offlineGoldPanel.gameObject.SetActive(false);
		swapArmiesPanel.gameObject.SetActive(false);
		unlockHeroPanel.gameObject.SetActive(false);
		generalPanel.gameObject.SetActive(false);
		membershipPanel.gameObject.SetActive(false);
		questPanel.gameObject.SetActive(false);
		noButton.gameObject.SetActive(false);
		cheatButton.gameObject.SetActive(false);
		itemPanel.gameObject.SetActive(false);
		gemPanel.gameObject.SetActive(false);
		yesButtonTransform.anchoredPosition = new Vector2(0, 0);

	}
}
