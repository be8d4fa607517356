using UnityEngine;

/// <summary>
/// Sells the gem store's bundles through the app store and grants what a paid answer bought. Only
/// one purchase or restore runs at a time; the store and options panels disable their buttons
/// while purchasing or restoring is set.
/// </summary>
public class InAppManager : GameClass
{
	private const int smallGems = 100;
	private const int largeGems = 600;
	private const int hugeGems = 1500;
	private const int newPlayerGems = 500;

	public bool purchasing;
	public bool restoring;

	public string GetPackagePrice(MTXBundles bundle)
	{
		return AppStore.GetPrice(GetProductID(bundle));
	}

	public void BuySmallGems()
	{
		Purchase(MTXBundles.smallGemsID);
	}

	public void BuyLargeGems()
	{
		Purchase(MTXBundles.largeGemsID);
	}

	public void BuyHugeGems()
	{
		Purchase(MTXBundles.hugeGemsID);
	}

	public void BuyMembership()
	{
		// A running membership cannot be bought again until its days are used up.
		if (GetGameManager().Get30DayMembershipCount() > 0)
			return;

		Purchase(MTXBundles.membershipID);
	}

	public void BuyNewPlayerDeal()
	{
		if (GetGameManager().NewPlayerDealUnlocked())
			return;

		Purchase(MTXBundles.newPlayerID);
	}

	public void BuyGoldenDevil()
	{
		if (GetGameManager().IsGoldDoubled())
			return;

		Purchase(MTXBundles.doubleGoldID);
	}

	/// <summary>
	/// Gives back what lasts: the golden devil and the premium heroes of the new player deal. Gems
	/// and membership days were used when they were bought, so they are not given again.
	/// </summary>
	public void RestorePurchases()
	{
		if (purchasing || restoring)
			return;

		restoring = true;
		GetUIManager().UpdatePanels();

		AppStore.Restore(OnRestored);
	}

	void OnRestored(string[] productIDs)
	{
		restoring = false;

		for (int i = 0; i < productIDs.Length; i++)
		{
			MTXBundles bundle = GetBundle(productIDs[i]);

			if (bundle == MTXBundles.doubleGoldID)
				DoubleGold();
			else if (bundle == MTXBundles.newPlayerID)
				PurchaseMTXCharacters();
		}

		GetUIManager().UpdatePanels();
	}

	void Purchase(MTXBundles bundle)
	{
		if (purchasing || restoring)
			return;

		purchasing = true;
		GetFlurryManager().LogPurchaseStarted((int)bundle);
		GetUIManager().UpdatePanels();

		AppStore.Purchase(GetProductID(bundle), OnPaid, OnFailed);
	}

	void OnPaid(string productID)
	{
		purchasing = false;

		MTXBundles bundle = GetBundle(productID);
		Grant(bundle);
		GetFlurryManager().LogPurchaseComplete((int)bundle);

		GetUIManager().UpdatePanels();
	}

	void OnFailed(string error)
	{
		purchasing = false;
		GetFlurryManager().LogPurchaseFailed(error);

		GetUIManager().UpdatePanels();
	}

	void Grant(MTXBundles bundle)
	{
		switch (bundle)
		{
			case MTXBundles.smallGemsID:
				GetGameManager().AddGems(smallGems);
				break;
			case MTXBundles.largeGemsID:
				GetGameManager().AddGems(largeGems);
				break;
			case MTXBundles.hugeGemsID:
				GetGameManager().AddGems(hugeGems);
				break;
			case MTXBundles.membershipID:
				GetGameManager().Start30DayMembership();
				break;
			case MTXBundles.newPlayerID:
				PurchaseMTXCharacters();
				GetGameManager().AddGems(newPlayerGems);
				GetGameManager().SaveNewPlayerDealTime(0);
				break;
			case MTXBundles.doubleGoldID:
				DoubleGold();
				break;
		}
	}

	void DoubleGold()
	{
		GetSaveManager().SaveData("GoldDoubled", 1);
	}

	/// <summary>
	/// Owns and unlocks both armies' premium heroes, with the same save keys as the prison's gem
	/// purchase; they join the party when the game next refreshes.
	/// </summary>
	void PurchaseMTXCharacters()
	{
		PurchaseMTXCharacter(GetEntityManager().GetMTXCharacter(false));
		PurchaseMTXCharacter(GetEntityManager().GetMTXCharacter(true));
	}

	void PurchaseMTXCharacter(PlayerEntity player)
	{
		if (player != null)
		{
			player.PurchasePlayer();
			GetSaveManager().SaveData(player.entityID + "Unlocked", 1);
		}
	}

	string GetProductID(MTXBundles bundle)
	{
		switch (bundle)
		{
			case MTXBundles.doubleGoldID:
				return "double_gold";
			case MTXBundles.smallGemsID:
				return "gems_small";
			case MTXBundles.largeGemsID:
				return "gems_large";
			case MTXBundles.hugeGemsID:
				return "gems_huge";
			case MTXBundles.membershipID:
				return "membership";
			case MTXBundles.newPlayerID:
				return "new_player";
		}

		return string.Empty;
	}

	MTXBundles GetBundle(string productID)
	{
		for (MTXBundles bundle = MTXBundles.doubleGoldID; bundle <= MTXBundles.newPlayerID; bundle++)
		{
			if (GetProductID(bundle) == productID)
				return bundle;
		}

		return MTXBundles.None;
	}
}
