/*
 * Scripted exchange between player characters. It may start only when it has speakers, each
 * speaker is active and unlocked, and every prerequisite conversation is completed. Completion is
 * stored in save data under "Conversation" plus the ID.
 */
using UnityEngine;

public class Conversation : GameClass {

	public ConversationID conversationID;
	public EntityID[] speakers;
	public string[] speech;
	public Conversation[] requiredConversations;
	
	public bool CanStartConverstation() {

		if (speakers.Length > 0)
		{
			for (int i = 0; i < speakers.Length; i++) 
			{
				if (GetEntityManager().FindActivePlayerEntityByID(speakers[i]) != null)
				{
					if (!GetEntityManager().FindActivePlayerEntityByID(speakers[i]).IsUnlocked())
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}

			if (!HadRequiredConversations())
			{
				return false;
			}

			return true;
		}

		return false;
	}

	public bool HadRequiredConversations() {

		// An empty prerequisite list counts as satisfied.
		if (requiredConversations.Length > 0)
		{
			for (int i = 0; i < requiredConversations.Length; i++) 
			{
				if (!requiredConversations[i].HasConversationBeenCompleted())
				{
					return false;
				}
			}
		}

		return true;
	}

	public void CompleteConversation() {
		
		GetSaveManager().SaveData("Conversation" + conversationID.ToString(), 1);
	}

	public bool HasConversationBeenCompleted() {

		if (GetSaveManager().GetSaveData("Conversation" + conversationID.ToString()) == 1)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Line i of speech is spoken by speakers[i], so speakers needs at least as many entries as
	/// speech; progress past either end throws.
	/// </summary>
	public string GetText(int progress) {

		return speech[progress];
	}

	public EntityID GetSpeaker(int progress) {

		return speakers[progress];
	}

	public int GetConversationLength() {

		return speech.Length;
	}
}
