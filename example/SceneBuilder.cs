// The host's part of the engine: the game's two scenes, "Loading" and "Main", built as the engine
// would load them, with the objects and references that the scenes hold in the inspector.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class SceneBuilder
{
	public static void Register()
	{
		Engine.RegisterScene("Loading", BuildLoading);
		Engine.RegisterScene("Main", BuildMain);
	}

	static void BuildLoading()
	{
		SceneKit.Clear();
		Transform canvas = SceneKit.Holder("Canvas", null).transform;
		Loading loading = SceneKit.Make<Loading>("Loading", canvas);
		SceneKit.Fill(loading);
		loading.loadingText.text = "Tap to start";
	}

	static readonly Type[] Managers =
	{
		typeof(SaveManager), typeof(CameraManager), typeof(EntityManager), typeof(LevelManager), typeof(BackgroundManager),
		typeof(UIManager), typeof(SoundManager), typeof(Flurry), typeof(SpellManager), typeof(ResearchManager), typeof(PerkManager),
		typeof(ItemManager), typeof(QuestManager), typeof(ConversationManager), typeof(AchievementManager), typeof(CheatManager),
		typeof(MessageManager), typeof(InAppManager), typeof(Transitioner),
	};

	static void BuildMain()
	{
		SceneKit.Clear();
		GameManager gameManager = SceneKit.Place<GameManager>("GameManager", null);
		Transform managers = SceneKit.Holder("Managers", null).transform;
		foreach (Type type in Managers)
		{
			Component manager = SceneKit.Make(type, type.Name, managers);
			SceneKit.Single[type] = manager;
		}
		SceneKit.Single[typeof(SoundManager)].gameObject.AddComponent<AudioSource>();

		Transform cameraHolder = SceneKit.Holder("CameraHolder", null).transform;
		Camera camera = SceneKit.Make<Camera>("Main Camera", cameraHolder);
		camera.tag = "MainCamera";
		CameraManager cameraManager = (CameraManager)SceneKit.Single[typeof(CameraManager)];
		cameraManager.mainCamera = camera;
		cameraManager.cameraHolder = cameraHolder;

		SceneKit.Make<EventSystem>("EventSystem", null);

		Transform canvas = SceneKit.Holder("Canvas", null).transform;
		foreach (Type type in new[] { typeof(CoreUI), typeof(MTXUI), typeof(PerkUI), typeof(VideoUI), typeof(NotificationUI) })
			SceneKit.Single[type] = SceneKit.Make(type, type.Name, canvas);
		UIManager uiManager = (UIManager)SceneKit.Single[typeof(UIManager)];
		uiManager.chatUI = SceneKit.Holder("ChatUI", canvas).transform;
		ConversationManager conversations = (ConversationManager)SceneKit.Single[typeof(ConversationManager)];
		conversations.mainText = SceneKit.Make<Text>("ChatText", uiManager.chatUI);

		Button tapButton = SceneKit.Make<Button>("TapButton", canvas);
		tapButton.tag = "TapButton";
		tapButton.onClick.Add(((EntityManager)SceneKit.Single[typeof(EntityManager)]).MainPlayerTap);

		Transform prefabs = SceneKit.Holder("Prefabs", null, false).transform;
		CriticalText critical = SceneKit.Make<CriticalText>("CriticalText", prefabs);
		SceneKit.Fill(critical);
		uiManager.criticalText = critical;

		Content.Build(SceneKit.Holder("World", null).transform, prefabs);

		foreach (Component c in SceneKit.Single.Values.ToList()) SceneKit.Fill(c);
		SceneKit.Fill(gameManager);

		TravelUI travel = (TravelUI)SceneKit.Single[typeof(TravelUI)];
		travel.goodTravelButtons = TravelButtons(travel.goodMap, id => id < LocationID.EvilMain);
		travel.evilTravelButtons = TravelButtons(travel.evilMap, id => id >= LocationID.EvilMain);
		foreach (ResearchButton button in Engine.Objects.SelectMany(o => o.GetComponents<ResearchButton>()))
		{
			button.researchTime.transform.SetParent(button.researchTimeHolder, false);
			button.researchTimeTitle.transform.SetParent(button.researchTimeHolder, false);
		}
	}

	static TravelButton[] TravelButtons(Transform map, Func<LocationID, bool> side)
	{
		return Enum.GetValues<LocationID>().Where(id => id != LocationID.None && side(id)).Select(id =>
		{
			TravelButton button = SceneKit.Make<TravelButton>(id.ToString(), map);
			button.locationID = id;
			SceneKit.Fill(button);
			return button;
		}).ToArray();
	}
}
