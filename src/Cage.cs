/*
 * Shows a swinging cage whose prisoner wears the skeleton of the next character still to unlock,
 * or of the purchasable character when purchasableCage is set. Start picks that character and,
 * while it is locked, runs two coroutines: a swing cycle and an unlock check at the end of every
 * frame. Once the character is unlocked, a purchasable cage hides its prisoner, while a normal
 * cage moves on to the next character and empties only when none is left.
 */
using UnityEngine;
using System.Collections;

public class Cage : GameClass {

	private bool left = true;
	private bool stopped;
	public Skeleton prisoner;
	public Transform holder;
	public bool purchasableCage;

	private bool purchased;

	public PlayerEntity currentPlayerEntity;

	/// <summary>
	/// Returns false whenever no character is assigned, whatever kind of cage this is.
	/// </summary>
	private bool IsCageUnlocked() {

		if (purchasableCage)
		{
			if (currentPlayerEntity != null)
			{
				return currentPlayerEntity.IsPlayerPurchased();
			}
		}
		else
			if (currentPlayerEntity != null)
			{
				return currentPlayerEntity.IsUnlocked();
			}

		return false;
	}

	private void CheckForUnlock() {

		if (IsCageUnlocked() && !purchased)
		{
			if (purchasableCage)
			{
				purchased = true;
				prisoner.gameObject.SetActive(false);
			}
			else
			{	
				// purchased also works as the done flag: once it is set, later checks do nothing.
				if (GetEntityManager().GetNextPlayerCharacter() == null)
				{
					purchased = true;
					prisoner.gameObject.SetActive(false);
				}
				else
				{
					currentPlayerEntity = GetEntityManager().GetNextPlayerCharacter();

					if (currentPlayerEntity != null)
					{
						prisoner.SwapSkeleton(currentPlayerEntity.GetSkeleton());
					}
				}
			}
		}
	}

	void Start() {

		if (purchasableCage)
		{
			currentPlayerEntity = GetEntityManager().GetPurchasableCharacter();
			
			if (currentPlayerEntity != null)
			{
				prisoner.SwapSkeleton(currentPlayerEntity.GetSkeleton());
			}
		}
		else
		{
			currentPlayerEntity = GetEntityManager().GetNextPlayerCharacter();
			
			if (currentPlayerEntity != null)
			{
				prisoner.SwapSkeleton(currentPlayerEntity.GetSkeleton());
			}
		}
		
		if (!IsCageUnlocked())
		{
			if (currentPlayerEntity != null)
			{
				// CheckCageIEnumerator restarts itself after every frame for the life of the
				// object; only the purchased flag keeps CheckForUnlock from acting again.
				StartCoroutine("CageIEnumerator");
				StartCoroutine("CheckCageIEnumerator");
			}
			else
			{
				stopped = true;
				prisoner.gameObject.SetActive(false);
				purchased = true;
			}
		}
		else
		{
			stopped = true;
			prisoner.gameObject.SetActive(false);
			purchased = true;
		}
	}

	IEnumerator CheckCageIEnumerator() {

		yield return new WaitForEndOfFrame();
		CheckForUnlock();
		StartCoroutine("CheckCageIEnumerator");
	}

	/// <summary>
	/// One swing cycle lasts four seconds: one second one way, two the other, one back. It repeats
	/// until the character is unlocked, and then the rotation stops.
	/// </summary>
	IEnumerator CageIEnumerator() {

		left = true;
		yield return new WaitForSeconds(1f);
		left = false;
		yield return new WaitForSeconds(2f);
		left = true;
		yield return new WaitForSeconds(1f);

		
		if (!IsCageUnlocked())
		{
			StartCoroutine("CageIEnumerator");
		}
		else
		{
			stopped = true;
		}
	}

	void Update() {

		if (!stopped)
		{
			Vector3 rotationVector = Vector3.forward;
			
			if (!left)
			{
				rotationVector = -Vector3.forward;
			}
			
			// Turns six degrees per second about the z axis through the cage's own position.
			transform.RotateAround (transform.position, rotationVector, Time.deltaTime * 6f);
		}
	}
}
