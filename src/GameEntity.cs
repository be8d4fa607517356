/*
 * Base for creature objects, holding name, gender, race, role, weapon type and an evil flag. Awake
 * caches the Skeleton and, if none was assigned, the Animator, then calls the virtual OnAwake;
 * while the object is enabled, its virtual Moving runs on each level manager moving event.
 */
using UnityEngine;

public class GameEntity : GameClass {
	
	public string entityName;
	public CreatureGender gender;
	public CreatureRace race;
	public CreatureRole role;
	public Skeleton skeleton;
	
	public Animator animator;

	public bool evil;
	
	public WeaponType weaponType;
	
	void Awake()
	{
		skeleton = gameObject.GetComponent<Skeleton>();
		if ( animator == null )
			animator = GetComponent<Animator>();
		// OnEnable, which follows Awake, subscribes to moving; subclasses hook in through OnAwake
		// and Moving.
		OnAwake();
	}

	void OnEnable()
	{
		GameManager.gameManager.levelManager.moving+= Moving;
	}

	void OnDisable()
	{
		GameManager.gameManager.levelManager.moving-= Moving;
	}

	void OnDestroy()
	{
		GameManager.gameManager.levelManager.moving-= Moving;
	}

	public bool IsEvil()
	{
		return evil;
	}

	public virtual void OnAwake()
	{
	}

	public virtual void Moving()
	{
	}

	public Skeleton GetSkeleton()
	{
		return skeleton;
	}
}
