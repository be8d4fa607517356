// The Main scene's content in its plainest form: data under the scene root, prefabs under the inactive holder.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Content
{
	/// <summary>
	/// Every placeholder renderer made by Art, WithSprite and Shot shares this one sprite. Only the
	/// art that later code must tell apart gets its own sprite from Named.
	/// </summary>
	static Sprite Blank { get { return SceneKit.BlankSprite; } }

	/// <summary>A placeholder sprite of its own, for art that a cheat or curse swaps in.</summary>
	static Sprite Named(string name)
	{
		// Each call builds a new 4×4 sprite over the shared blank texture, with its pivot at the
		// centre. Two calls with the same name still give two distinct Sprite objects, so every
		// hero gets its own CheekyTop and CheekyBottom.
		Sprite s = Sprite.Create(SceneKit.BlankTexture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
		s.name = name;
		return s;
	}

	/// <summary>
	/// Looks up the scene's single instance registered under typeof(T) and casts it to T. The cast
	/// throws if the stored entry is not a T.
	/// </summary>
	static T M<T>() where T : Component { return (T)SceneKit.Single[typeof(T)]; }

	static Transform Group(string name, Transform parent) { return SceneKit.Holder(name, parent).transform; }

	/// <summary>
	/// Makes an arithmetic series of n values: Step(100, 50, 10) gives 100, 150, …, 550. A negative
	/// step counts down: Step(10, -1, 6) gives 10, 9, 8, 7, 6, 5. With n of 0 the array is empty.
	/// </summary>
	static double[] Step(double start, double step, int n) { return Enumerable.Range(0, n).Select(i => start + step * i).ToArray(); }

	/// <summary>
	/// Multiplies by 1.5 per level and rounds with Math.Round's default to-even rule. Rise(10, 3)
	/// gives 10, 15, 22 (22.5 rounds down to the even 22). Rise(100, 4) gives 100, 150, 225, 338
	/// (337.5 rounds up to the even 338).
	/// </summary>
	static double[] Rise(double start, int n) { return Enumerable.Range(0, n).Select(i => Math.Round(start * Math.Pow(1.5, i))).ToArray(); }

	/// <summary>
	/// Turns an int into an AchievementID only when the enum defines that value. Any other number
	/// falls back to None, so callers can offset from an id without checking every case.
	/// </summary>
	static AchievementID Ach(int value) { return Enum.IsDefined(typeof(AchievementID), value) ? (AchievementID)value : AchievementID.None; }

	static SpriteRenderer Art(string name, Transform parent)
	{
		SpriteRenderer r = SceneKit.Make<SpriteRenderer>(name, parent);
		r.sprite = Blank;
		return r;
	}

	/// <summary>
	/// Adds a SpriteRenderer showing the blank sprite to the new component's own GameObject.
	/// MakeCloud later fetches that renderer back with GetComponent.
	/// </summary>
	static T WithSprite<T>(string name, Transform parent) where T : Component
	{
		T c = SceneKit.Make<T>(name, parent);
		c.gameObject.AddComponent<SpriteRenderer>().sprite = Blank;
		return c;
	}

	/// <summary>
	/// The order of these calls matters. Conversations must come first because the heroes take
	/// their unlock scenes from it. Heroes creates the sheep skeleton that Cheats reuses. Scenery
	/// hands the first backgrounds to Locations, and Figures looks places up through the
	/// LevelManager that Locations fills. Achievements reads heroes, spells, research and
	/// locations, so it must run after all of them.
	/// </summary>
	public static void Build(Transform sceneRoot, Transform prefabs)
	{
		Transform data = Group("Content", sceneRoot);
		Conversations(Group("Conversations", data), out Conversation[] goodUnlocks, out Conversation[] evilUnlocks);
		Heroes(prefabs, goodUnlocks, evilUnlocks);
		Enemies(prefabs);
		Scenery(sceneRoot, prefabs, out Background goodMain, out Background evilMain);
		Locations(Group("Locations", data), prefabs, goodMain, evilMain);
		Figures(M<LevelManager>());
		Researches(Group("Research", data), prefabs, sceneRoot);
		Items(Group("Items", data));
		Achievements(Group("Achievements", data));
		Cheats(Group("Cheats", data));
		Perks(Group("Perks", data));
	}

	// Heroes: index 0 is each side's main hero, the rest in unlock order.
	static readonly (EntityID id, string name, string cls, WeaponType weapon, CreatureGender gender, CreatureRace race)[] GoodHeroes =
	{
		(EntityID.GoodMain, "Ivan", "Hero", WeaponType.Sword, CreatureGender.Male, CreatureRace.Human),
		(EntityID.GoodAdventurer, "Ada", "Adventurer", WeaponType.Sword, CreatureGender.Female, CreatureRace.Human),
		(EntityID.GoodKnight, "Kay", "Knight", WeaponType.Sword, CreatureGender.Male, CreatureRace.Human),
		(EntityID.GoodRanger, "Robin", "Ranger", WeaponType.Bow, CreatureGender.Male, CreatureRace.Human),
		(EntityID.GoodWitch, "Wanda", "Witch", WeaponType.Staff, CreatureGender.Female, CreatureRace.Human),
		(EntityID.GoodCrossbow, "Cole", "Crossbowman", WeaponType.Bow, CreatureGender.Male, CreatureRace.Human),
		(EntityID.GoodAmazon, "Ama", "Amazon", WeaponType.Sword, CreatureGender.Female, CreatureRace.Human),
		(EntityID.GoodCleric, "Clara", "Cleric", WeaponType.Staff, CreatureGender.Female, CreatureRace.Human),
		(EntityID.GoodAssassin, "Ash", "Assassin", WeaponType.Sword, CreatureGender.Male, CreatureRace.Human),
		(EntityID.GoodWizard, "Merl", "Wizard", WeaponType.Staff, CreatureGender.Male, CreatureRace.Human),
		(EntityID.GoodSummoner, "Suri", "Summoner", WeaponType.Staff, CreatureGender.Female, CreatureRace.Human),
		(EntityID.GoodNinja, "Nin", "Ninja", WeaponType.Sword, CreatureGender.Male, CreatureRace.Human),
		(EntityID.GoodMerchant, "Mo", "Merchant", WeaponType.Staff, CreatureGender.Male, CreatureRace.Human),
	};

	/// <summary>
	/// Runs parallel to GoodHeroes, with the same length and the same index meaning. Heroes,
	/// Conversations and Unlocks all index the two tables side by side.
	/// </summary>
	static readonly (EntityID id, string name, string cls, WeaponType weapon, CreatureGender gender, CreatureRace race)[] EvilHeroes =
	{
		(EntityID.EvilMain, "Max", "Orc", WeaponType.Sword, CreatureGender.Male, CreatureRace.Orc),
		(EntityID.EvilCyclops, "Cy", "Cyclops", WeaponType.Sword, CreatureGender.Male, CreatureRace.Cyclopse),
		(EntityID.EvilSkeletonArcher, "Bones", "Skeleton Archer", WeaponType.Bow, CreatureGender.Male, CreatureRace.Skeleton),
		(EntityID.EvilZombie, "Zed", "Zombie", WeaponType.Sword, CreatureGender.Male, CreatureRace.Zombie),
		(EntityID.EvilGoblinMage, "Gob", "Goblin Mage", WeaponType.Staff, CreatureGender.Male, CreatureRace.Goblin),
		(EntityID.EvilHeadlessHorseman, "Hal", "Headless Horseman", WeaponType.Sword, CreatureGender.Male, CreatureRace.Ghost),
		(EntityID.EvilGoblinAssassin, "Snik", "Goblin Assassin", WeaponType.Sword, CreatureGender.Male, CreatureRace.Goblin),
		(EntityID.EvilCaveTroll, "Trog", "Cave Troll", WeaponType.Sword, CreatureGender.Male, CreatureRace.CaveTroll),
		(EntityID.EvilMummy, "Mumm", "Mummy", WeaponType.Staff, CreatureGender.Female, CreatureRace.Mummy),
		(EntityID.EvilOrcWizard, "Grom", "Orc Wizard", WeaponType.Staff, CreatureGender.Male, CreatureRace.Orc),
		(EntityID.EvilDarkKnight, "Mord", "Dark Knight", WeaponType.Sword, CreatureGender.Male, CreatureRace.Human),
		(EntityID.EvilMinotaur, "Taur", "Minotaur", WeaponType.Sword, CreatureGender.Male, CreatureRace.Minotaur),
		(EntityID.EvilBanshee, "Wail", "Banshee", WeaponType.Staff, CreatureGender.Female, CreatureRace.Banshee),
	};

	/// <summary>
	/// Heroes listed here start with purchased set to false; every other hero starts as purchased.
	/// </summary>
	static readonly EntityID[] Premium = { EntityID.GoodNinja, EntityID.GoodMerchant, EntityID.EvilMinotaur, EntityID.EvilBanshee };

	/// <summary>
	/// Gives an entity an added Skeleton, registered through SceneKit.AddBody, and an Animator.
	/// Heroes and every enemy prefab share this setup.
	/// </summary>
	static void Body(GameEntity entity)
	{
		Skeleton skeleton = entity.gameObject.AddComponent<Skeleton>();
		SceneKit.AddBody(skeleton);
		entity.skeleton = skeleton;
		entity.animator = entity.gameObject.AddComponent<Animator>();
	}

	static void Heroes(Transform prefabs, Conversation[] goodUnlocks, Conversation[] evilUnlocks)
	{
		EntityManager em = M<EntityManager>();
		// The Select index i is the hero's position in its table. It drives the damage and cost
		// curves in Hero and picks the matching unlock conversation. Unlocks returns null for
		// positions 12 and up, so the thirteenth hero on each side gets a null unlockConversation.
		em.goodPlayers = GoodHeroes.Select((h, i) => Hero(prefabs, h.id, h.name, h.cls, h.weapon, h.gender, h.race, i, false, goodUnlocks[i])).ToArray();
		em.evilPlayers = EvilHeroes.Select((h, i) => Hero(prefabs, h.id, h.name, h.cls, h.weapon, h.gender, h.race, i, true, evilUnlocks[i])).ToArray();
		// These skeletons live under the inactive prefab holder. Only the sheep gets named head
		// and body sprites, and Cheats later hands this same sheep skeleton to the sheep cheat.
		em.sheepSkeleton = SceneKit.MakeSkeleton("SheepSkeleton", prefabs);
		em.sheepSkeleton.head.sprite = Named("SheepHead");
		em.sheepSkeleton.body.sprite = Named("SheepBody");
		em.devilSkeleton = SceneKit.MakeSkeleton("DevilSkeleton", prefabs);
		em.genieSkeleton = SceneKit.MakeSkeleton("GenieSkeleton", prefabs);
	}

	static PlayerEntity Hero(Transform prefabs, EntityID id, string name, string cls, WeaponType weapon, CreatureGender gender, CreatureRace race, int i, bool evil, Conversation unlock)
	{
		PlayerEntity p = SceneKit.Make<PlayerEntity>(id.ToString(), prefabs);
		Body(p);
		p.skeleton.cheekyTop = Named("CheekyTop");
		p.skeleton.cheekyBottom = Named("CheekyBottom");
		p.entityID = id;
		p.entityName = name;
		p.playerClass = cls;
		// Chooses the article from the class name's first character, checking only uppercase
		// vowels. "Orc" gives "An orc who fights for evil." and "Hero" gives "A hero who fights
		// for good." The class name must not be empty, or indexing it throws.
		p.desc = ("AEIOU".Contains(cls[0]) ? "An " : "A ") + cls.ToLower() + " who fights for " + (evil ? "evil." : "good.");
		p.unlockMessage1 = name + " the " + cls + " joined you!";
		p.unlockMessage2 = name + ": Let's go!";
		// The main hero (i = 0) deals 2. Later heroes deal 3·4^(i−1), so i = 1, 2, 3 give 3, 12,
		// 48.
		p.baseDamage = i == 0 ? 2 : 3 * Math.Pow(4, i - 1);
		// The main hero costs 10. Later heroes cost 50·5^(i−1), so i = 1, 2, 3 give 50, 250, 1250.
		// The gem cost grows linearly instead: 0, 10, 20, ….
		p.baseUnlockCost = i == 0 ? 10 : 50 * Math.Pow(5, i - 1);
		p.gemCost = 10 * i;
		// Staff users get 1.5, bow users 1.2, and every other weapon 1.
		p.attackSpeed = weapon == WeaponType.Staff ? 1.5f : weapon == WeaponType.Bow ? 1.2f : 1f;
		p.weaponType = weapon;
		p.gender = gender;
		p.race = race;
		p.evil = evil;
		p.battler = false;
		p.purchased = !Premium.Contains(id);
		// Level achievements sit at an offset of 100 above the hero's EntityID value. SideGoals
		// later builds a goal for each hero from this id, even when Ach returned None.
		p.levelAchievement = Ach(100 + (int)id);
		p.weaponEmitter = SceneKit.Make<ParticleSystem>("WeaponEmitter", p.transform);
		p.unlockConversation = unlock;
		return p;
	}

	// Enemies: one prefab each for enemy, boss, quest giver and tower; skins by EnemyID and distance.
	static void Enemies(Transform prefabs)
	{
		EntityManager em = M<EntityManager>();
		Transform skins = Group("EnemySkins", prefabs);
		CreatureRace[] monsters = { CreatureRace.Orc, CreatureRace.Goblin, CreatureRace.Skeleton, CreatureRace.Zombie, CreatureRace.Ghost };
		CreatureRole[] folk = { CreatureRole.Peasant, CreatureRole.Farmer, CreatureRole.Soldier };
		// There are fifteen good-side skins, and each unlocks at 20·i distance (0, 20, …, 280).
		// The race cycles through the five monsters, so i = 7 is Skeleton and i = 12 is Skeleton
		// again. Every skin is male with no role.
		EnemySkin[] good = Enumerable.Range(0, 15).Select(i => Skin(skins, EnemyID.GoodBasic1 + i, 20 * i, monsters[i % 5], CreatureRole.None, CreatureGender.Male)).ToArray();
		// There are fifteen evil-side skins, all human. The role cycles Peasant, Farmer, Soldier
		// by i % 3, and the gender alternates, male on even i and female on odd i.
		EnemySkin[] evil = Enumerable.Range(0, 15).Select(i => Skin(skins, EnemyID.EvilBasic1 + i, 20 * i, CreatureRace.Human, folk[i % 3], i % 2 == 0 ? CreatureGender.Male : CreatureGender.Female)).ToArray();
		EnemySkin[] quest = { Skin(skins, EnemyID.QuestGiver, 0, CreatureRace.Human, CreatureRole.None, CreatureGender.Male) };
		EnemySkin[] tower = { Skin(skins, EnemyID.None, 0, CreatureRace.None, CreatureRole.None, CreatureGender.None) };

		// Only the plain enemy carries both skin sets. The boss gets empty arrays, and the quest
		// giver and tower reuse one single-skin array for both sides.
		em.enemyBase = Enemy<EnemyEntity>("Enemy", prefabs, EnemyID.None, good, evil);
		em.bossBase = Enemy<BossEntity>("Boss", prefabs, EnemyID.None, new EnemySkin[0], new EnemySkin[0]);
		em.questGiverBase = Enemy<GameEvent>("QuestGiver", prefabs, EnemyID.QuestGiver, quest, quest);
		em.towerEntity = Enemy<TowerEntity>("Tower", prefabs, EnemyID.None, tower, tower);

		// The health bar's inner RectTransform starts at width 1 and height 0.1, and barlength is
		// set to 1 to match that full width.
		ProgressBar bar = SceneKit.Make<ProgressBar>("EnemyHealthBar", prefabs);
		bar.progressBar = SceneKit.Make<RectTransform>("Bar", bar.transform);
		bar.progressBar.sizeDelta = new Vector2(1f, 0.1f);
		bar.barlength = 1f;
		em.enemyHealthBar = bar;

		FlyingCoin flying = SceneKit.Make<FlyingCoin>("FlyingCoin", prefabs);
		flying.cloudSprite = flying.gameObject.AddComponent<SpriteRenderer>();
		flying.cloudSprite.sprite = Blank;
		// The trigger collider is also stored as colliderToCheck, so the coin checks against its
		// own box.
		BoxCollider2D box = flying.gameObject.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		flying.colliderToCheck = box;
		flying.particleSystem = SceneKit.Make<ParticleSystem>("Burst", flying.transform);
		em.flyingCoin = flying;
	}

	static EnemySkin Skin(Transform parent, EnemyID id, int minDistance, CreatureRace race, CreatureRole role, CreatureGender gender)
	{
		Skeleton skeleton = SceneKit.MakeSkeleton(id + "Skin", parent);
		skeleton.minDistance = minDistance;
		EnemySkin skin = skeleton.gameObject.AddComponent<EnemySkin>();
		skin.skeleton = skeleton;
		skin.enemyID = id;
		skin.race = race;
		skin.role = role;
		skin.gender = gender;
		return skin;
	}

	/// <summary>
	/// The EnemyEntity constraint means BossEntity, GameEvent and TowerEntity all derive from
	/// EnemyEntity, so one builder serves all four prefabs.
	/// </summary>
	static T Enemy<T>(string name, Transform prefabs, EnemyID id, EnemySkin[] good, EnemySkin[] evil) where T : EnemyEntity
	{
		T e = SceneKit.Make<T>(name, prefabs);
		Body(e);
		e.entityName = name;
		e.enemyID = id;
		e.goodSkins = good;
		e.evilSkins = evil;
		// The layer is looked up by the name "Enemy". The collider is 1 wide and 1.4 tall, raised
		// 0.4 so it sits over the body rather than centred on the feet.
		e.gameObject.layer = LayerMask.NameToLayer("Enemy");
		BoxCollider2D box = e.gameObject.AddComponent<BoxCollider2D>();
		box.size = new Vector2(1f, 1.4f);
		box.offset = new Vector2(0f, 0.4f);
		// The poison holder starts scaled to zero, with a zero shrink size, so it is invisible
		// until something expands it. The tick holder nests inside it, so scaling the outer holder
		// also scales the tick.
		e.poisonMasterHolder = SceneKit.Make<Expandable>("Poison", e.transform);
		e.poisonMasterHolder.neverConstantlyExpands = true;
		e.poisonMasterHolder.shrinkSize = Vector3.zero;
		e.poisonMasterHolder.transform.localScale = Vector3.zero;
		e.poisonSubHolder = SceneKit.Make<Expandable>("PoisonTick", e.poisonMasterHolder.transform);
		e.poisonSubHolder.neverConstantlyExpands = true;
		// The ice overlay is built now but left inactive, so it only appears once something
		// switches it on.
		e.ice = Art("Ice", e.transform).transform;
		e.ice.gameObject.SetActive(false);
		return e;
	}

	// Scenery: backgrounds, mountains, self-drawing trees, clouds, sky; coins and taps.
	static void Scenery(Transform sceneRoot, Transform prefabs, out Background goodMain, out Background evilMain)
	{
		BackgroundManager bm = M<BackgroundManager>();
		// Element 0 of each pair is handed back as the side's main background, and Locations gives
		// it to the first place.
		bm.goodBackgrounds = new[] { Back("GoodBackground1", prefabs), Back("GoodBackground2", prefabs) };
		bm.evilBackgrounds = new[] { Back("EvilBackground1", prefabs), Back("EvilBackground2", prefabs) };
		goodMain = bm.goodBackgrounds[0];
		evilMain = bm.evilBackgrounds[0];
		bm.goodMountain = WithSprite<MovingScenery>("GoodMountain", prefabs);
		bm.evilMountain = WithSprite<MovingScenery>("EvilMountain", prefabs);
		bm.goodTree = WithSprite<OvalTree>("GoodTree", prefabs).transform;
		bm.evilTree = WithSprite<CactusTree>("EvilTree", prefabs).transform;
		bm.goodClouds = new[] { MakeCloud("GoodCloud1", prefabs), MakeCloud("GoodCloud2", prefabs) };
		bm.evilClouds = new[] { MakeCloud("EvilCloud1", prefabs), MakeCloud("EvilCloud2", prefabs) };
		bm.sky = Art("Sky", sceneRoot);
		// Both sides' skies start as the shared blank sprite, shown through the one Sky renderer
		// under the scene root.
		bm.goodSky = Blank;
		bm.evilSky = Blank;

		LevelManager lm = M<LevelManager>();
		// The four pickups differ only in their two flags. Coin has neither, Gem sets isGem, and
		// Heart and Skull set isBossCurrency.
		lm.coin = MakeCoin("Coin", prefabs, false, false);
		lm.gem = MakeCoin("Gem", prefabs, true, false);
		lm.goodBossPoint = MakeCoin("Heart", prefabs, false, true);
		lm.evilBossPoint = MakeCoin("Skull", prefabs, false, true);
		lm.goodTap = Tap("GoodTap", prefabs);
		lm.evilTap = Tap("EvilTap", prefabs);
	}

	/// <summary>
	/// With the default frozen of true, a background gets an inactive child background named
	/// "Frozen". The nested call passes false, so the recursion stops after one level. Location
	/// backgrounds are also built with false and so have no frozen copy.
	/// </summary>
	static Background Back(string name, Transform parent, bool frozen = true)
	{
		Background b = WithSprite<Background>(name, parent);
		if (frozen)
		{
			b.frozenBackground = Back("Frozen", b.transform, false);
			b.frozenBackground.gameObject.SetActive(false);
		}
		return b;
	}

	static Cloud MakeCloud(string name, Transform parent)
	{
		Cloud c = WithSprite<Cloud>(name, parent);
		// The renderer fetched here is the one WithSprite just added.
		c.cloudSprite = c.GetComponent<SpriteRenderer>();
		return c;
	}

	static Coin MakeCoin(string name, Transform parent, bool gem, bool bossPoint)
	{
		Coin c = SceneKit.Make<Coin>(name, parent);
		c.gameObject.AddComponent<Rigidbody2D>();
		c.image = Art("Image", c.transform).transform;
		c.particles = SceneKit.Make<ParticleSystem>("Particles", c.transform);
		c.isGem = gem;
		c.isBossCurrency = bossPoint;
		return c;
	}

	static FingerTouchAnim Tap(string name, Transform parent)
	{
		FingerTouchAnim t = SceneKit.Make<FingerTouchAnim>(name, parent);
		// The tap effect carries a single Sparks particle system, and destroyTime is set to 0.5.
		t.destroyTime = 0.5f;
		t.particleSystems = new[] { SceneKit.Make<ParticleSystem>("Sparks", t.transform) };
		return t;
	}

	// Locations in LocationID order, a boss location every 100 steps; the hermit before the shop it opens.
	// The battle ground's distance is the game manager's battle distance, so its own field stays 0.
	static readonly int[] Distances = { 0, 100, 400, 200, 500, 0, 0, 500 };
	/// <summary>
	/// Both name tables run in step with Distances, eight entries each, and Places reads all three
	/// by the same index. Both sides therefore share the same distances place by place.
	/// </summary>
	static readonly string[] GoodPlaces = { "Road", "Barracks", "Prison", "Lab", "Hermit", "Battle Ground", "Castle", "Shop" };
	static readonly string[] EvilPlaces = { "Dark Road", "Curses Temple", "Dungeon Prison", "Pits", "Dark Hermit", "Battle Ground", "Lair", "Dark Shop" };

	static void Locations(Transform parent, Transform prefabs, Background goodMain, Background evilMain)
	{
		LevelManager lm = M<LevelManager>();
		lm.goodLocations = Places(parent, prefabs, LocationID.GoodMain, GoodPlaces, goodMain);
		lm.evilLocations = Places(parent, prefabs, LocationID.EvilMain, EvilPlaces, evilMain);
	}

	static Location[] Places(Transform parent, Transform prefabs, LocationID first, string[] names, Background main)
	{
		return names.Select((name, i) =>
		{
			// This assumes the LocationID values for a side are consecutive from its first value,
			// in the same order as the name table. A gap would shift every later id against its
			// name and distance.
			LocationID id = first + i;
			Location l = SceneKit.Make<Location>(id.ToString(), parent);
			l.locationID = id;
			l.locationName = name;
			l.locationDistance = Distances[i];
			// Location achievements sit at an offset of 300 above the LocationID value. SideGoals
			// later skips locations where Ach returned None.
			l.achievementID = Ach(300 + (int)id);
			// The first place reuses the main background made in Scenery. Every other place gets a
			// background of its own under the prefab holder.
			l.locationBackground = i == 0 ? main : Back(id + "Background", prefabs, false);
			l.locationClip = new AudioClip { name = id + "Music" };
			return l;
		}).ToArray();
	}

	// The places' own scenery: soldiers, prisoners and the temple show research levels; prisons hold the cages.
	static void Figures(LevelManager lm)
	{
		// This relies on Locations having already filled the LevelManager's lists, since every
		// lookup here goes through FindLocationById and uses the found location's background as
		// parent.
		Transform barracks = lm.FindLocationById(LocationID.GoodBarracks).locationBackground.transform;
		Crew(barracks, ResearchID.GoodArmyArchers, 5, false);
		Crew(barracks, ResearchID.GoodArmyPotioneers, 5, false);
		Crew(barracks, ResearchID.GoodArmyCatapulteers, 5, false);
		Transform pits = lm.FindLocationById(LocationID.EvilPit).locationBackground.transform;
		Crew(pits, ResearchID.EvilPitsMineGold, 5, false);
		// The mine-speed crew has two figures and is the only one that checks for unlock instead.
		// Every other crew has five figures with the flag left false.
		Crew(pits, ResearchID.EvilPitsMineSpeed, 2, true);
		Temple temple = SceneKit.Make<Temple>("Temple", lm.FindLocationById(LocationID.EvilCurses).locationBackground.transform);
		// Each stack is nine blocks named BlockN_0 to BlockN_8 under the temple, and each stack is
		// followed by its own curse art.
		Transform[] Stack(int n) { return Enumerable.Range(0, 9).Select(i => Art("Block" + n + "_" + i, temple.transform).transform).ToArray(); }
		temple.stack1 = Stack(1); temple.curse1 = Art("Curse1", temple.transform).transform;
		temple.stack2 = Stack(2); temple.curse2 = Art("Curse2", temple.transform).transform;
		temple.stack3 = Stack(3); temple.curse3 = Art("Curse3", temple.transform).transform;
		foreach (LocationID prison in new[] { LocationID.GoodPrison, LocationID.EvilPrison })
			for (int i = 0; i < 2; i++)
			{
				// Each prison gets two cages. The first, "Cage", is not purchasable; the second,
				// "PremiumCage", is. Each cage gets a Holder group, and its prisoner skeleton sits
				// inside that holder.
				Cage cage = SceneKit.Make<Cage>(i == 0 ? "Cage" : "PremiumCage", lm.FindLocationById(prison).locationBackground.transform);
				cage.holder = Group("Holder", cage.transform);
				cage.prisoner = SceneKit.MakeSkeleton("Prisoner", cage.holder);
				cage.purchasableCage = i == 1;
			}
	}

	static void Crew(Transform parent, ResearchID id, int n, bool whenUnlocked)
	{
		ResearchCharacterController crew = SceneKit.Make<ResearchCharacterController>(id + "Crew", parent);
		crew.researchID = id;
		crew.checkForUnlockInstead = whenUnlocked;
		// Builds n skeleton figures named after the research and parents them under the
		// controller. The resulting array has n transforms in creation order.
		crew.characters = Enumerable.Range(0, n).Select(i => (Transform)SceneKit.MakeSkeleton(id + "Figure" + i, crew.transform).transform).ToArray();
	}

	// Research and spells; cost, effect and time arrays share one length.
	static void Researches(Transform parent, Transform prefabs, Transform sceneRoot)
	{
		// G and E are shorthand for the two army bonus types, so the research tables below stay
		// one entry per line.
		const BonusType G = BonusType.GoodArmy, E = BonusType.EvilArmy;
		SpellManager sm = M<SpellManager>();
		sm.goodSpells = new[]
		{
			Spell(parent, ResearchID.GoodSpellFireBall, "Fire Ball", Step(100, 50, 10), 100, 60),
			Spell(parent, ResearchID.GoodSpellThunder, "Thunder Storm", Step(5, 1, 10), 500, 120),
			Spell(parent, ResearchID.GoodSpellFrost, "Frost", Step(5, 1, 10), 2500, 180),
		};
		sm.evilSpells = new[]
		{
			Spell(parent, ResearchID.EvilSpellAutoTap, "Rage", Step(5, 1, 10), 100, 60),
			Spell(parent, ResearchID.EvilSpellSoulBlast, "Soul Blast", Step(100, 50, 10), 500, 120),
			Spell(parent, ResearchID.EvilSpellGiant, "Giant", Step(10, 2, 10), 2500, 180),
		};
		// Fire ball and soul curve in flight, while the thunder bolt flies straight. None of the
		// three rotates, and all are destroyed on hitting something.
		sm.fireBall = Shot("FireBall", prefabs, true, 0f, false);
		sm.soul = Shot("Soul", prefabs, true, 0f, false);
		sm.thunderBolt = Shot("ThunderBolt", prefabs, false, 0f, false);
		// The storm cloud starts already at its destination, (10, 2.5, 0), and inactive.
		sm.cloudDestination = new Vector3(10f, 2.5f, 0f);
		sm.cloud = Art("StormCloud", sceneRoot).transform;
		sm.cloud.position = sm.cloudDestination;
		sm.cloud.gameObject.SetActive(false);

		ResearchManager rm = M<ResearchManager>();
		rm.homeGood = new[]
		{
			Res(parent, ResearchID.GoodHomeGreatHall, "Great Hall", BonusID.BonusBossGold, G, Step(10, 10, 10), 2, Pay.BossPoints),
			Res(parent, ResearchID.GoodHomeKitchens, "Kitchens", BonusID.BonusArmyDamage, G, Step(10, 10, 10), 2, Pay.BossPoints),
			Res(parent, ResearchID.GoodHomeTreasury, "Treasury", BonusID.BonusGold, G, Step(10, 10, 10), 2, Pay.BossPoints),
			Res(parent, ResearchID.GoodHomeThroneRoom, "Throne Room", BonusID.BonusBattleWin, G, Step(20, 5, 10), 3, Pay.BossPoints),
			Res(parent, ResearchID.GoodHomeCourtyard, "Courtyard", BonusID.BonusDPS, G, Step(10, 10, 10), 3, Pay.BossPoints),
			Res(parent, ResearchID.GoodHomePortal, "Portal", BonusID.BonusStartDistance, G, Step(10, 10, 10), 5, Pay.BossPoints),
		};
		rm.homeEvil = new[]
		{
			Res(parent, ResearchID.EvilHomeDungeons, "Dungeons", BonusID.BonusCriticalChance, E, Step(1, 1, 10), 2, Pay.BossPoints),
			Res(parent, ResearchID.EvilHomeCrypts, "Crypts", BonusID.BonusGold, E, Step(10, 10, 10), 2, Pay.BossPoints),
			Res(parent, ResearchID.EvilHomeAltar, "Altar", BonusID.BonusChanceOfCurses, E, Step(10, 10, 10), 2, Pay.BossPoints),
			Res(parent, ResearchID.EvilHomeSecretChamber, "Secret Chamber", BonusID.BonusBattleWin, E, Step(20, 5, 10), 3, Pay.BossPoints),
			Res(parent, ResearchID.EvilHomeSpikeTrap, "Spike Trap", BonusID.BonusTapDamage, E, Step(10, 10, 10), 3, Pay.BossPoints),
			Res(parent, ResearchID.EvilHomeBattleArena, "Battle Arena", BonusID.BonusHeroStartLevel, E, Step(2, 1, 10), 5, Pay.BossPoints),
		};
		rm.armyGood = Linked(new[]
		{
			Res(parent, ResearchID.GoodArmyArchers, "Archers", BonusID.None, G, Step(10, -1, 6), 100, Pay.Gold, true, true, SceneKit.MakeSkeleton("Archer", prefabs)),
			Res(parent, ResearchID.GoodArmyPotioneers, "Potioneers", BonusID.None, G, Step(15, -2, 6), 500, Pay.Gold, true, true, SceneKit.MakeSkeleton("Potioneer", prefabs)),
			Res(parent, ResearchID.GoodArmyCatapulteers, "Catapulteers", BonusID.None, G, Step(30, -4, 6), 2500, Pay.Gold, true, true, SceneKit.MakeSkeleton("Catapulteer", prefabs)),
		});
		rm.cursesEvil = Linked(new[]
		{
			Res(parent, ResearchID.EvilCursesPoison, "Poison Curse", BonusID.None, E, Step(5, 1, 10), 100, Pay.Gold, true),
			Res(parent, ResearchID.EvilCursesSheep, "Sheep Curse", BonusID.None, E, Step(5, 1, 10), 500, Pay.Gold, true),
			Res(parent, ResearchID.EvilCursesFreeze, "Freeze Curse", BonusID.None, E, Step(5, 1, 10), 2500, Pay.Gold, true),
		});
		rm.labGood = Linked(new[]
		{
			Res(parent, ResearchID.GoodLabSpellCooldown, "Time Warp", BonusID.BonusSpellCooldown, G, Step(5, 5, 10), 5, Pay.Gems, true),
			Res(parent, ResearchID.GoodLabBossTime, "Slow Tech", BonusID.BonusBossTime, G, Step(5, 5, 10), 5, Pay.Gems, true),
			Res(parent, ResearchID.GoodLabResearch, "Researchers", BonusID.BonusResearchHalve, G, new double[] { 1 }, 10, Pay.Gems, true),
		});
		rm.pitsEvil = Linked(new[]
		{
			Res(parent, ResearchID.EvilPitsMineGold, "Prisoners", BonusID.BonusMineGold, E, Step(0, 10, 6), 100, Pay.Gold, true, true, SceneKit.MakeSkeleton("Prisoner", prefabs)),
			Res(parent, ResearchID.EvilPitsEnemyGold, "Greed", BonusID.BonusEnemyGold, E, Step(10, 10, 10), 500, Pay.Gold, true),
			Res(parent, ResearchID.EvilPitsMineSpeed, "Safety Gear", BonusID.BonusMineLength, E, new double[] { 1 }, 2500, Pay.Gold, true),
		});
		// The arrow sticks to what it hits instead of being destroyed. Rocks spin at 180 and
		// potions at 360.
		rm.arrows = Shot("Arrow", prefabs, true, 0f, true);
		rm.rocks = Shot("Rock", prefabs, true, 180f, false);
		rm.potion = Shot("Potion", prefabs, true, 360f, false);
	}

	enum Pay { Gold, Gems, BossPoints }

	static Research Spell(Transform parent, ResearchID id, string name, double[] effect, double unlockCost, int coolDown)
	{
		// A spell is plain instant research for both armies, bought with gold. Its cost curve
		// starts at the unlock cost, so Fire Ball's levels cost 100, 150, 225, 338, ….
		Research r = Res(parent, id, name, BonusID.None, BonusType.BothArmies, effect, unlockCost, Pay.Gold);
		r.coolDown = coolDown;
		return r;
	}

	static Research Res(Transform parent, ResearchID id, string name, BonusID bonus, BonusType side, double[] effect, double firstCost, Pay pay,
		bool timed = false, bool alwaysUnlocked = false, Skeleton skeleton = null)
	{
		Research r = SceneKit.Make<Research>(id.ToString(), parent);
		r.researchID = id;
		r.researchName = name;
		r.researchIcon = Blank;
		r.skeleton = skeleton;
		r.bonusID = bonus;
		r.bonusType = side;
		r.effectValue = effect;
		// The cost array always has one entry per effect level, and both it and the unlock cost
		// start from firstCost.
		r.cost = Rise(firstCost, effect.Length);
		r.unlockCost = firstCost;
		r.alwaysUnlocked = alwaysUnlocked;
		r.costsGems = pay == Pay.Gems;
		r.costBossPoints = pay == Pay.BossPoints;
		r.researchInstantly = !timed;
		// Timed research takes 60·(level+1) per level, so ten levels give 60, 120, …, 600, and
		// unlocking takes 60. Instant research has an empty time array and an unlock time of 0.
		r.researchTime = timed ? effect.Select((e, i) => 60 * (i + 1)).ToArray() : new int[0];
		r.unlockResearchTime = timed ? 60 : 0;
		// Starts empty. Linked overwrites it, so Linked must run after every member of a group is
		// built. Home research is never passed to Linked and keeps no links.
		r.linkedResearch = new Research[0];
		// A single level is only unlocked, never levelled up, and only level-ups complete "max out" achievements.
		r.achievementID = r.cost.Length > 1 ? Ach(200 + (int)id) : AchievementID.None;
		return r;
	}

	static Research[] Linked(Research[] group)
	{
		// Each member is linked to every other member of its group and never to itself. A group of
		// three gives each research two links.
		foreach (Research r in group) r.linkedResearch = group.Where(o => o != r).ToArray();
		return group;
	}

	static Projectile Shot(string name, Transform prefabs, bool curved, float rotateSpeed, bool attach)
	{
		Projectile p = SceneKit.Make<Projectile>(name, prefabs);
		p.projectile = p.gameObject.AddComponent<SpriteRenderer>();
		p.projectile.sprite = Blank;
		p.trails = new TrailRenderer[0];
		p.curved = curved;
		p.rotateSpeed = rotateSpeed;
		p.attachOnCollide = attach;
		p.destroyOnCollide = !attach;
		BoxCollider2D box = p.gameObject.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(0.3f, 0.3f);
		return p;
	}

	// Items: every day's pick and prestige item is also in its side's all-items list.
	static void Items(Transform parent)
	{
		Item[] potions =
		{
			MakeItem(parent, ItemID.GoldPotion, "Gold Potion", "+10% gold from all sources.", ItemType.Consumable, ItemRarity.Common, ItemClass.Potion, CostsType.Gold, 0, BonusID.BonusGold, 10),
			MakeItem(parent, ItemID.DamagePotion, "Damage Potion", "+10% DPS.", ItemType.Consumable, ItemRarity.Common, ItemClass.Potion, CostsType.Gold, 0, BonusID.BonusDPS, 10),
			MakeItem(parent, ItemID.CritPotion, "Crit Potion", "+5% critical chance.", ItemType.Consumable, ItemRarity.Rare, ItemClass.Potion, CostsType.Gold, 0, BonusID.BonusCriticalChance, 5),
		};
		Item[] shared =
		{
			Trinket(parent, ItemID.TapDamageCommon, "Tap Gloves", "+25% tap damage.", ItemRarity.Common, BonusID.BonusTapDamage, 25),
			Trinket(parent, ItemID.OfflineGoldCommon, "Night Purse", "+50% offline gold.", ItemRarity.Common, BonusID.BonusOfflineGold, 50),
			Trinket(parent, ItemID.BossGoldRare, "Boss Bag", "+50% gold from bosses.", ItemRarity.Rare, BonusID.BonusBossGold, 50),
			Trinket(parent, ItemID.CritDamageRare, "Keen Edge", "+10% critical chance.", ItemRarity.Rare, BonusID.BonusCriticalChance, 10),
			Trinket(parent, ItemID.MidasTouchEpic, "Midas Touch", "Gold rain may turn to gems.", ItemRarity.Epic, BonusID.BonusFreeMidasTouch, 1),
		};
		Item[] good =
		{
			Trinket(parent, ItemID.HeartTotem, "Heart Totem", "+1 heart from each boss.", ItemRarity.Rare, BonusID.BonusStaticBossPoints, 1),
			Trinket(parent, ItemID.GirlPower, "Girl Power", "+25% damage from heroines.", ItemRarity.Common, BonusID.BonusGirlPower, 25),
			Trinket(parent, ItemID.ArcherTarget, "Archer Target", "+50% archer damage.", ItemRarity.Common, BonusID.BonusArcherDamage, 50),
		};
		Item[] evil =
		{
			Trinket(parent, ItemID.SkullTotem, "Skull Totem", "+1 skull from each boss.", ItemRarity.Rare, BonusID.BonusStaticBossPoints, 1),
			Trinket(parent, ItemID.GoblinBanner, "Goblin Banner", "+25% goblin damage.", ItemRarity.Common, BonusID.BonusGoblinDamage, 25),
			Trinket(parent, ItemID.PoisonRare, "Poison Vial", "+50% poison damage.", ItemRarity.Rare, BonusID.BonusPoisonDamage, 50),
			Trinket(parent, ItemID.WarMask, "War Mask", "+10% DPS for both armies.", ItemRarity.Epic, BonusID.BonusDPS, 10),
		};
		// This flag is set by position, so War Mask must stay fourth in the evil table.
		evil[3].affectsBoth = true;
		Item[] goodWins =
		{
			Win(parent, ItemID.WinsFireball, "Fire Orb", "+50% fire ball damage.", 1, BonusID.BonusFireball, 50),
			Win(parent, ItemID.WinsOrcs, "Orc Bane", "+50% damage to orcs.", 2, BonusID.BonusDamageToOrcs, 50),
			Win(parent, ItemID.WinsExtraHearts, "Extra Hearts", "+2 hearts from each boss.", 3, BonusID.BonusStaticBossPoints, 2),
		};
		Item[] evilWins =
		{
			Win(parent, ItemID.WinsSoulSplit, "Soul Split", "+50% soul blast damage.", 1, BonusID.BonusSoulSplit, 50),
			Win(parent, ItemID.WinsFarmers, "Farmer Bane", "+50% damage to farmers.", 2, BonusID.BonusDamageToFarmers, 50),
			Win(parent, ItemID.WinsDoom, "Long Doom", "+5 seconds of doom.", 3, BonusID.BonusDoomLength, 5),
		};
		ItemManager im = M<ItemManager>();
		// The potion and shared arrays hold the same Item objects on both sides, so both sides'
		// lists refer to one object per item.
		im.goodAllItems = potions.Concat(shared).Concat(good).Concat(goodWins).ToArray();
		im.evilAllItems = potions.Concat(shared).Concat(evil).Concat(evilWins).ToArray();
		im.goodItemsOfTheDay = shared.Concat(good).ToArray();
		im.evilItemsOfTheDay = shared.Concat(evil).ToArray();
		im.goodPotionsOfTheDay = potions;
		im.evilPotionsOfTheDay = potions;
		im.goodPrestigeItems = goodWins;
		im.evilPrestigeItems = evilWins;
	}

	static Item Trinket(Transform parent, ItemID id, string name, string desc, ItemRarity rarity, BonusID bonus, double value)
	{
		bool gold = rarity == ItemRarity.Common;
		// Common trinkets cost 0 gold. Rarer ones cost gems at 50 times the rarity's numeric enum
		// value.
		return MakeItem(parent, id, name, desc, ItemType.Passive, rarity, ItemClass.Trinket, gold ? CostsType.Gold : CostsType.Gems, gold ? 0 : 50 * (int)rarity, bonus, value);
	}

	static Item Win(Transform parent, ItemID id, string name, string desc, int wins, BonusID bonus, double value)
	{
		// Here the cost field holds a win count, 1 to 3, paid as CostsType.Wins.
		return MakeItem(parent, id, name, desc, ItemType.Passive, ItemRarity.Epic, ItemClass.Trinket, CostsType.Wins, wins, bonus, value);
	}

	static Item MakeItem(Transform parent, ItemID id, string name, string desc, ItemType type, ItemRarity rarity, ItemClass cls, CostsType costType, double cost, BonusID bonus, double value)
	{
		Item item = SceneKit.Make<Item>(id.ToString(), parent);
		item.itemID = id;
		item.itemName = name;
		item.itemDesc = desc;
		item.itemType = type;
		item.itemRarity = rarity;
		item.itemClass = cls;
		item.itemIcon = Blank;
		item.costType = costType;
		item.itemCost = cost;
		item.bonusID = bonus;
		item.effectValue = value;
		return item;
	}

	// Achievements: shared ones in allAchievements, the rest per side; goals and rewards share an index.
	static void Achievements(Transform parent)
	{
		// The same reward array serves every shared goal, matched by index: the first goal reached
		// pays 5, the second 10, the third 20.
		int[] three = { 5, 10, 20 };
		AchievementManager am = M<AchievementManager>();
		am.allAchievements = new[]
		{
			Goal(parent, AchievementID.AchievementBattles, AchievementType.AchievementBattles, new double[] { 1, 5, 10 }, three),
			Goal(parent, AchievementID.AchievementGoodTotal, AchievementType.AchievementGoodTotal, new double[] { 25, 100, 250 }, three),
			Goal(parent, AchievementID.AchievementEvilTotal, AchievementType.AchievementEvilTotal, new double[] { 25, 100, 250 }, three),
			Goal(parent, AchievementID.AchievementBossesKilled, AchievementType.AchievementBossesKilled, new double[] { 1, 10, 50 }, three),
			Goal(parent, AchievementID.AchievementEnemiesKilled, AchievementType.AchievementEnemiesKilled, new double[] { 50, 500, 5000 }, three),
			Goal(parent, AchievementID.AchievementDistance, AchievementType.AchievementDistance, new double[] { 100, 500, 1000 }, three),
			Goal(parent, AchievementID.AchievementGold, AchievementType.AchievementGold, new double[] { 1000, 1e6, 1e9 }, three),
		};
		EntityManager em = M<EntityManager>();
		SpellManager sm = M<SpellManager>();
		ResearchManager rm = M<ResearchManager>();
		LevelManager lm = M<LevelManager>();
		// The side's three research groups are joined into one sequence for SideGoals. The shared
		// achievements above are kept out of these per-side lists.
		am.goodAchievements = SideGoals(parent, em.goodPlayers, sm.goodSpells, rm.homeGood.Concat(rm.armyGood).Concat(rm.labGood), lm.goodLocations);
		am.evilAchievements = SideGoals(parent, em.evilPlayers, sm.evilSpells, rm.homeEvil.Concat(rm.cursesEvil).Concat(rm.pitsEvil), lm.evilLocations);
	}

	static Achievement[] SideGoals(Transform parent, PlayerEntity[] heroes, Research[] spells, IEnumerable<Research> research, Location[] locations)
	{
		List<Achievement> list = new List<Achievement>();
		foreach (PlayerEntity p in heroes)
			list.Put(Goal(parent, p.levelAchievement, AchievementType.AchievementCharacterLevels, new double[] { 10, 25, 50, 100 }, new[] { 5, 10, 15, 20 })).entityID = p.entityID;
		foreach (Research r in spells)
			list.Put(Goal(parent, r.achievementID, AchievementType.AchievementSpell, new double[] { r.cost.Length - 1 }, new[] { 10 })).researchID = r.researchID;
		// Research whose achievementID is None, such as single-level entries, gets no goal here.
		foreach (Research r in research.Where(r => r.achievementID != AchievementID.None))
			list.Put(Goal(parent, r.achievementID, AchievementType.AchievementResearch, new double[] { r.cost.Length - 1 }, new[] { 10 })).researchID = r.researchID;
		foreach (Location l in locations.Where(l => l.achievementID != AchievementID.None))
			list.Put(Goal(parent, l.achievementID, AchievementType.AchievementLocation, new double[] { 1 }, new[] { 5 })).locationID = l.locationID;
		return list.ToArray();
	}

	static Achievement Goal(Transform parent, AchievementID id, AchievementType type, double[] goals, int[] rewards)
	{
		Achievement a = SceneKit.Make<Achievement>(id.ToString(), parent);
		a.achievementID = id;
		a.achievementType = type;
		a.goals = goals;
		a.rewardAmount = rewards;
		return a;
	}

	/// <summary>
	/// Adds the achievement and returns it, so the loops above can set entityID, researchID or
	/// locationID on the new achievement in one expression.
	/// </summary>
	static Achievement Put(this List<Achievement> list, Achievement a) { list.Add(a); return a; }

	// Cheats in CheatID order; only the sheep has its own look.
	static readonly (string name, string desc)[] CheatText =
	{
		("Upside Down", "Turn the world upside down."), ("Laser Swords", "Heroes wield laser swords."), ("Cheeky Mode", "Heroes show a bit of cheek."),
		("Sheep Mode", "Everyone becomes a sheep."), ("Royal Crowns", "Heroes wear crowns."), ("Animal Hats", "Heroes wear animal hats."),
		("Tiny Heroes", "Shrink your heroes."), ("Big Heads", "Heroes get big heads."),
	};

	static void Cheats(Transform parent)
	{
		CheatManager cm = M<CheatManager>();
		// Enum.GetValues returns the CheatIDs sorted by value, and i indexes CheatText by that
		// order. CheatText must have at least as many entries as CheatID has values, or the lookup
		// throws. The price grows 25 per cheat: 25, 50, …, 200 for eight.
		cm.cheats = Enum.GetValues(typeof(CheatID)).Cast<CheatID>().Select((id, i) =>
		{
			Cheat c = SceneKit.Make<Cheat>(id.ToString(), parent);
			c.cheatID = id;
			c.itemName = CheatText[i].name;
			c.desc = CheatText[i].desc;
			c.itemCost = 25 * (i + 1);
			c.effectValue = new double[0];
			// The sheep cheat reuses the sheep skeleton built in Heroes, so Heroes must run before
			// Cheats.
			c.skeleton = id == CheatID.CheatSheep ? M<EntityManager>().sheepSkeleton : null;
			return c;
		}).ToArray();
		// Each call to Named gives its own sprite, so these seven art slots are separate objects.
		cm.lightsabers = new[] { Named("Lightsaber1"), Named("Lightsaber2"), Named("Lightsaber3") };
		cm.furries = new[] { Named("Animal1"), Named("Animal2"), Named("Animal3") };
		cm.crown = Named("Crown");
	}

	// Perks in PerkID order.
	static readonly (string name, string desc)[] PerkText =
	{
		("Sharp Blades", "A whetstone for the road."), ("Fat Purse", "A purse with room to spare."), ("Quick Feet", "New boots."), ("Lucky Star", "A charm for luck."),
		("Iron Skin", "A coat of iron rings."), ("Keen Eye", "A brass spyglass."), ("War Cry", "A song for battle."), ("Old Map", "A worn map."),
	};

	static void Perks(Transform parent)
	{
		PerkManager pm = M<PerkManager>();
		pm.perks = Enumerable.Range(0, PerkText.Length).Select(i =>
		{
			// Perk ids are numbered from 1, so text row i maps to PerkID i+1. The effect grows by
			// 10 per perk: 10, 20, …, 80.
			Perk p = SceneKit.Make<Perk>(((PerkID)(i + 1)).ToString(), parent);
			p.perkID = (PerkID)(i + 1);
			p.perkName = PerkText[i].name;
			p.perkDesc = PerkText[i].desc;
			p.effectValue = 10 * (i + 1);
			return p;
		}).ToArray();
		pm.activePerks = new Perk[0];
	}

	// Conversations: a block of ten ids per hero (Convo1-5, Snippet1-5) and one unlock scene each.
	static readonly string[] GoodTalk = { "Where are we going?", "Onward, to glory!", "My feet hurt.", "Keep walking.", "Is that gold?", "Grab it!", "I smell a boss.", "Stay sharp.", "We make a good team.", "We do." };
	static readonly string[] EvilTalk = { "Who do we crush today?", "Everyone!", "I'm hungry.", "Eat a peasant.", "Shiny coins!", "Mine!", "A hero ahead.", "Not for long.", "Evil is fun.", "The most fun." };
	static readonly string[] GoodSnippets = { "Ha!", "Take that!", "Nice day.", "For the party!", "Almost there." };
	static readonly string[] EvilSnippets = { "Grr!", "Smash!", "Gloomy day.", "For the dark!", "More gold!" };

	static void Conversations(Transform parent, out Conversation[] goodUnlocks, out Conversation[] evilUnlocks)
	{
		ConversationManager cm = M<ConversationManager>();
		// The good side uses blocks from 0 and ends at 140, and the evil side uses blocks from 200
		// and ends at 340. The unlock scenes are numbered from 120 and 320.
		cm.goodConversations = Side(parent, GoodHeroes.Select(h => h.id).ToArray(), GoodHeroes.Select(h => h.name).ToArray(), 0, 140, GoodTalk, GoodSnippets);
		cm.evilConversations = Side(parent, EvilHeroes.Select(h => h.id).ToArray(), EvilHeroes.Select(h => h.name).ToArray(), 200, 340, EvilTalk, EvilSnippets);
		goodUnlocks = Unlocks(parent, GoodHeroes.Select(h => h.id).ToArray(), GoodHeroes.Select(h => h.name).ToArray(), 120);
		evilUnlocks = Unlocks(parent, EvilHeroes.Select(h => h.id).ToArray(), EvilHeroes.Select(h => h.name).ToArray(), 320);
	}

	static Conversation[] Side(Transform parent, EntityID[] ids, string[] names, int firstBlock, int lastBlock, string[] talk, string[] snippets)
	{
		List<Conversation> list = new List<Conversation>();
		for (int i = 0; i < ids.Length; i++)
		{
			// Every hero but the last gets block firstBlock + 10·i. The last gets lastBlock
			// instead. With thirteen good heroes, blocks run 0 to 110 and the last hero's block is
			// 140, which leaves 120 to 131 free for the unlock scenes.
			int block = i == ids.Length - 1 ? lastBlock : firstBlock + 10 * i;
			// The main hero talks with the second hero, and every other hero talks with the main
			// hero. A side therefore needs at least two heroes.
			EntityID partner = i == 0 ? ids[1] : ids[0];
			Conversation previous = null;
			for (int n = 0; n < 5; n++)
			{
				Conversation c = Talk(parent, block + n, new[] { ids[i], partner }, new[] { talk[2 * n], talk[2 * n + 1] });
				// Each conversation after the first requires the one before it, so a hero's five
				// conversations unlock strictly in order.
				c.requiredConversations = previous == null ? new Conversation[0] : new[] { previous };
				list.Add(previous = c);
			}
			for (int n = 0; n < 5; n++)
				list.Add(Talk(parent, block + 5 + n, new[] { ids[i] }, new[] { snippets[n] }));
		}
		return list.ToArray();
	}

	static Conversation[] Unlocks(Transform parent, EntityID[] ids, string[] names, int first)
	{
		// Only the first twelve heroes get an unlock scene, and later positions get null. The main
		// hero speaks alone; every other hero speaks with the main hero and is welcomed by name.
		return ids.Select((id, i) => i < 12 ? Talk(parent, first + i, i == 0 ? new[] { id } : new[] { id, ids[0] },
			i == 0 ? new[] { "The road awaits." } : new[] { "Free at last! Thank you.", "Welcome, " + names[i] + "." }) : null).ToArray();
	}

	static Conversation Talk(Transform parent, int id, EntityID[] speakers, string[] speech)
	{
		// The int id is cast straight to ConversationID, so the GameObject name is the enum
		// member's name when one is defined for that value.
		Conversation c = SceneKit.Make<Conversation>(((ConversationID)id).ToString(), parent);
		c.conversationID = (ConversationID)id;
		c.speakers = speakers;
		c.speech = speech;
		// Starts with no requirements. Side replaces this for every conversation after the first
		// in a chain.
		c.requiredConversations = new Conversation[0];
		return c;
	}
}
