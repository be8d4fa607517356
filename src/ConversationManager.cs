/*
 * Drives speech bubbles over the party. Initialize starts a loop that runs every four seconds:
 * after one second it shows the current line or finishes the conversation, and after three more it
 * either starts a pending unlock conversation or counts down toward picking a new random main
 * conversation. Unlock conversations wait eight seconds after they are requested and take
 * priority. Finishing, including on game refresh, saves the conversation as completed and restarts
 * the loop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ConversationManager : GameClass {

	public Conversation[] goodConversations;
	public Conversation[] evilConversations;

	public Text mainText;
	private RectTransform mainTextHolder;

	public Conversation activeConversation;
	public Conversation unlockConversation;
	public int conversationProgress;

	private int mainConversationCooldown;

	private bool waitingForUnlock;
	private bool canStartUnlock;

	public void StartUnlockConversation(Conversation newUnlockConversation) {

		unlockConversation = newUnlockConversation;
		waitingForUnlock = true;

		// Asking again restarts the eight-second wait, and the newest conversation replaces any
		// that is still pending.
		StopCoroutine("UnlockConversation");
		StartCoroutine("UnlockConversation");
	}

	IEnumerator UnlockConversation() {
		
		yield return new WaitForSeconds(8f);
		waitingForUnlock = false;
		canStartUnlock = true;
	}

	void Awake () {

		mainTextHolder = mainText.GetComponent<RectTransform>();
	}

	void Start(){

		// OnEnable has subscribed already when the game manager woke first.
		GetGameManager().refreshGame -= new GameManager.RefreshGameNow(FinishConversation);
		GetGameManager().refreshGame += new GameManager.RefreshGameNow(FinishConversation);
	}

	private void OnEnable() {
		
		if (GetGameManager() != null)
		{
			GameManager.gameManager.refreshGame += new GameManager.RefreshGameNow(FinishConversation);
		}
	}

	private void OnDisable() {
		GameManager.gameManager.refreshGame -= new GameManager.RefreshGameNow(FinishConversation);
	}
	
	public void Initialize() {

		StartCoroutine("UpdateConversationIEnumerator");
	}

	public void StartNewMainConversation() {

		Conversation[] conversationsToCheck = goodConversations;

		if (InVillainMode())
		{
			conversationsToCheck = evilConversations;
		}

		StartNewConversation (conversationsToCheck);
	}

	public void StartNewConversation(Conversation[] conversationsToCheck) {

		ArrayList potentialConversations = new ArrayList();

		for (int i = 0; i < conversationsToCheck.Length; i++)
		{
			if (conversationsToCheck[i].CanStartConverstation())
			{
				potentialConversations.Add(conversationsToCheck[i]);
			}
		}

		if (potentialConversations.Count > 0)
		{
			// Chosen with equal chance among the conversations whose speakers and prerequisites
			// all qualify; nothing changes when none do.
			activeConversation = (Conversation)potentialConversations[Random.Range(0, potentialConversations.Count)];
		}
	}

	public void UpdateConversation() {

		if (activeConversation != null)
		{
			if (conversationProgress < activeConversation.GetConversationLength())
			{
				ProgressConversation();
			}
			else
			{
				FinishConversation();
			}
		}
	}

	void ProgressConversation() {

		float horPosition = -40f;
		
		if (InVillainMode())
		{
			horPosition = 40f;
		}

		// Places the bubble by speaker position: entity number 5 gives index 4, row 4 % 3 = 1 so y
		// = 50, and x = 4 * -40 = -160 in hero mode or 160 in villain mode.
		int playerNumber = GetEntityManager().FindActivePlayerEntityByID(activeConversation.GetSpeaker(conversationProgress)).GetEntityNumber() -1;
		int verticalPos = playerNumber % 3;
		verticalPos = 150 - (verticalPos * 100);
	
		mainTextHolder.anchoredPosition = new Vector3(playerNumber * horPosition, verticalPos, 0f);
		mainText.text = activeConversation.GetText(conversationProgress);
	}

	/// <summary>
	/// Also used on game refresh; it marks any running chat completed and restarts the tick loop. A
	/// pending unlock timer keeps running.
	/// </summary>
	public void FinishConversation() {

		mainText.text = string.Empty;

		if (activeConversation != null)
		{
			activeConversation.CompleteConversation();
		}
		
		activeConversation = null;
		conversationProgress = 0;
		// Waits 3 to 6 ticks before a new main conversation, since the integer range excludes 7.
		mainConversationCooldown = Random.Range(3, 7);

		StopCoroutine("UpdateConversationIEnumerator");
		StartCoroutine("UpdateConversationIEnumerator");
	}

	void CheckForNewMainConversation() {

		// The cooldown drops on every tick, even away from the main location, but conversations
		// only start or advance there.
		mainConversationCooldown --;

		if (!IsMainLocation())
		{
			return;
		}

		if (activeConversation == null)
		{
			if (!waitingForUnlock)
			{
				if (mainConversationCooldown <= 0)
				{
					StartNewMainConversation();
				}
			}
		}
		else
		{
			// Progress moves one line per tick, and UpdateConversation finishes the conversation
			// once it passes the last line.
			conversationProgress++;
		}
	}

	IEnumerator UpdateConversationIEnumerator() {

		yield return new WaitForSeconds(1f);
		UpdateConversation();
		yield return new WaitForSeconds(3f);

		if (canStartUnlock)
		{
			// The unlock conversation replaces any running one without marking it complete, and
			// starts from its first line.
			activeConversation = unlockConversation;
			conversationProgress = 0;
			unlockConversation = null;
			canStartUnlock = false;
		}
		else
		{
			CheckForNewMainConversation();
		}

		StartCoroutine("UpdateConversationIEnumerator");
	}

}
