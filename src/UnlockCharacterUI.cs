/*
 * Tab showing the character that can be bought now and the next character to unlock. UpdatePanel
 * does all the drawing and SetButtons just forwards to it. Both ask the entity manager each time
 * rather than caching entities, and fall back to the primary player when no next character exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockCharacterUI : UITab {
    public UICharacterIcon characterIcon;
    public UICharacterIcon nextCharacterIcon;
    public Text characterName;
    public Text characterDesc;
    public Transform costHolder;
    public Transform unlockedHolder;
    public Text nextCharacterName;
    public Text nextCharacterCost;
    public Text nextCharacterDesc;
    public Transform nextUnlockedHolder;
    public Transform nextCostHolder;


    /// <summary>
    /// Falls back to the primary player's skeleton when no next character exists, matching the
    /// fallback in UpdatePanel.
    /// </summary>
    public Skeleton GetNextSkeleton() {
        PlayerEntity entity = GetEntityManager().GetNextPlayerCharacter();
        if (entity != null) {
            return entity.GetSkeleton();
        }
        return GetEntityManager().GetPrimaryPlayer().GetSkeleton();
    }

    /// <summary>
    /// Returns null when nothing is purchasable; UpdatePanel only calls it after finding a
    /// purchasable entity.
    /// </summary>
    public Skeleton GetSkeleton() {
        PlayerEntity entity = GetEntityManager().GetPurchasableCharacter();
        if (entity != null) {
            return entity.GetSkeleton();
        }
        return null;
    }

    public override void SetButtons () {
        UpdatePanel();    
    }

	public override void UpdatePanel () {
		PlayerEntity purchasableEntity = GetEntityManager().GetPurchasableCharacter();
        PlayerEntity nextEntity = GetEntityManager().GetNextPlayerCharacter();
        // After this fallback nextEntity is null only if the primary player lookup returns null,
        // which is the only way into the final else.
        if (nextEntity == null) {
            nextEntity = GetEntityManager().GetPrimaryPlayer();
        }
        // With no purchasable entity, the current-character name, icon, description and holders
        // keep whatever they last showed.
        if (purchasableEntity != null) {

            if (purchasableEntity.IsPlayerPurchased()) {
                this.characterDesc.text = purchasableEntity.entityName + " has been freed.";
                this.costHolder.gameObject.SetActive(false);
                this.unlockedHolder.gameObject.SetActive(true);
            } else {
                this.costHolder.gameObject.SetActive(true);
                this.unlockedHolder.gameObject.SetActive(false);
            }
            this.characterName.text = purchasableEntity.entityName;
            this.characterIcon.SetImage(GetSkeleton());
        } 
            
        nextCharacterIcon.SetImage(GetNextSkeleton());
        if (nextEntity != null) {

            this.nextCharacterCost.text = "-" + nextEntity.gemCost;
            // Also reached for the primary player when there is no next character, so an unlocked
            // fallback shows the everyone-freed message with an empty name.
            if (nextEntity.IsUnlocked()) {
                this.nextUnlockedHolder.gameObject.SetActive (true);
                this.nextCostHolder.gameObject.SetActive(false);
                this.nextCharacterDesc.text = "All your heroes have been freed.";
                this.nextCharacterName.text = string.Empty;
            } else {
                this.nextUnlockedHolder.gameObject.SetActive (false);
                this.nextCostHolder.gameObject.SetActive(true);
                this.nextCharacterDesc.text = "Unlock your next hero, now, using gems instead of gold.";
                this.nextCharacterName.text = nextEntity.entityName;
            }

        } else {
            this.nextUnlockedHolder.gameObject.SetActive (true);
        }
	}
}
