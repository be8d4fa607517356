// Stand-in for the app store's billing service that the game's purchase class (InAppManager)
// talks to. It lists the products with their prices and answers every purchase as not paid; only a
// test's own call to AnswerPaid makes it answer paid. It never grants anything by itself.
using System;
using System.Collections.Generic;

public static class AppStore
{
	static readonly Dictionary<string, string> prices = new Dictionary<string, string>
	{
		{ "double_gold", "$2.99" },
		{ "gems_small", "$0.99" },
		{ "gems_large", "$4.99" },
		{ "gems_huge", "$9.99" },
		{ "membership", "$4.99" },
		{ "new_player", "$1.99" },
	};

	static readonly List<string> paid = new List<string>();
	static bool answerPaid;

	/// <summary>For a test's own call only: the store answers the next purchases as paid (or not).</summary>
	public static void AnswerPaid(bool value) { answerPaid = value; }

	/// <summary>Forgets what was paid, as a new device would.</summary>
	public static void Clear() { paid.Clear(); answerPaid = false; }

	public static string GetPrice(string productId)
	{
		string price;
		return prices.TryGetValue(productId, out price) ? price : "";
	}

	public static void Purchase(string productId, Action<string> onPaid, Action<string> onFailed)
	{
		if (!prices.ContainsKey(productId)) { onFailed("unknown product " + productId); return; }
		if (!answerPaid) { onFailed("not paid"); return; }
		paid.Add(productId);
		onPaid(productId);
	}

	public static void Restore(Action<string[]> onRestored) { onRestored(paid.ToArray()); }
}
