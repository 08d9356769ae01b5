// The host's part of the scenes: the engine used to build each scene from its scene file; here one
// builder per scene name creates that scene's root objects with the game's own classes, as blank
// placeholders (their inspector fields are filled by the engine stand-in's placeholder rule), and
// sets the few names and inspector data that the code looks up. Also the short map from prefab
// paths to the script classes they carry where the names differ.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static class Scenes
	{
		// Inspector data on Global: how many entries the scene gives these lists.
		public const int BossCount = 10, CreditCount = 3, BlockLevelCount = 30;

		public static void Register()
		{
			foreach (var p in new Dictionary<string, string[]>
			{
				{ "Prefab/SceneLoading1", new[] { "Loading" } },
				{ "Prefab/SceneLoading2", new[] { "Loading" } },
				{ "Prefab/SceneLoading3", new[] { "Loading" } },
				{ "Prefab/MenuUIRoot", new[] { "M_UIManager", "ViewRank", "AudioSource" } },
				{ "Prefab/UIRootLoading", new[] { "PopupLoading" } },
				{ "Prefab/UIRootError", new[] { "PopupError" } },
				{ "Prefab/PopupLastRank", new[] { "PopupLastWeekRanking" } },
				{ "Prefab/PopupLastRan", new[] { "PopupLastWeekRanking" } },
				{ "Prefab/PopupImaPainter", new[] { "PopupimaPainter" } },
				{ "Prefab/PopupMagicSecondsN", new[] { "PopupMagicSeconds" } },
				{ "Prefab/TimesUP", new[] { "TimesUp" } },
				{ "Prefab/PopupAnSynthesis", new[] { "PopupAniSynthesis" } },
				{ "Prefab/AnimalListItemN", new[] { "AnimalListItem" } },
				{ "Prefab/ScoreText", new[] { "UILabel", "TweenPosition", "TweenColor" } },
				{ "TutorialSupportFree", new[] { "TutorialSupport" } },
				{ "BonusStage", new string[0] },
				{ "BonusStage up", new string[0] },
			})
				EngineHost.PrefabComponents[p.Key] = p.Value;
			EngineHost.PlaceholderFieldCounts["Prologue._cut5"] = 24;
			EngineHost.PlaceholderFieldCounts["Prologue._cut"] = 5;
			EngineHost.PlaceholderFieldCounts["ViewRank._lifeClover"] = 5;
			EngineHost.PlaceholderFieldCounts["PopupAniSumm10._summonAnimalItems"] = 10;
			// An unwired button sends to itself, as UIButtonPoko does when its target is empty.
			EngineHost.PlaceholderFieldCounts["UIButtonPoko.target"] = 0;
			EngineHost.PlaceholderFieldCounts["UIInput.mLabel"] = 0;

			EngineHost.RegisterScene("Load", BuildLoad);
			EngineHost.RegisterScene("Menu", BuildMenu);
			EngineHost.RegisterScene("Game", BuildGame);
			EngineHost.RegisterScene("Empty", () => { });
			EngineHost.RegisterScene("LevelUp", () => Root("ViewLevelUp", typeof(ViewLevelUp)));
			EngineHost.RegisterScene("RankUp", () => Root("ViewRankUp", typeof(ViewRankUp)));
			EngineHost.RegisterScene("Prologue", () => Root("Prologue", typeof(Prologue), typeof(PrologueUIManager)));
		}

		static GameObject Root(string name, params Type[] components)
		{
			return EngineHost.CreatePlaceholder(name, null, components);
		}

		static GameObject Child(GameObject parent, string name, params Type[] components)
		{
			return EngineHost.CreatePlaceholder(name, parent.transform, components);
		}

		static void BuildLoad()
		{
			// Created once for the whole run: PlatformManager keeps itself and has no duplicate guard.
			if (PlatformManager.Instance == null)
				Root("PlatformManager", typeof(PlatformManager), typeof(UmengManager));

			Global global = Root("Global", typeof(AudioSource), typeof(Global)).GetComponent<Global>();
			SetGlobalData(global);
			Root("CommandManager", typeof(CommandManager));
			Root("DataManager", typeof(DataManager));

			GameObject ui = Root("LoadUIRoot", typeof(UIRoot));
			GameObject camera = Child(ui, "Camera", typeof(Camera), typeof(UICamera));
			camera.tag = "Abnormal UICamera";
			GameObject anchor = Child(camera, "Anchor", typeof(UIAnchor));
			Child(anchor, "ViewLoad", typeof(ViewLoad));
		}

		static void BuildMenu()
		{
			Root("M_Script", typeof(M_Script));
			TopUIRoot();
		}

		static void BuildGame()
		{
			TopUIRoot();
			Root("GameManager", typeof(AudioSource), typeof(GameManager));
			Root("LevelManager", typeof(LevelManager));
			GameObject uiRoot = Root("UI Root (3D)", typeof(UIRoot));
			GameObject camera = Child(uiRoot, "Camera", typeof(Camera), typeof(UICamera));
			GameObject anchor = Child(uiRoot, "Anchor up", typeof(UIAnchor));
			GameObject panelUI = Child(anchor, "Panel UI", typeof(UIPanel));
			Child(panelUI, "pbrRainbow", typeof(UISlider));
			GameObject panelBlock = Child(uiRoot, "Panel Block", typeof(UIPanel));

			UIManager ui = Child(panelUI, "UIManager", typeof(UIManager)).GetComponent<UIManager>();
			ui._panelBlock = panelBlock.GetComponent<UIPanel>();
			BlockManager blocks = Root("BlockManager", typeof(AudioSource), typeof(BlockManager)).GetComponent<BlockManager>();
			blocks._panelBlock = ui._panelBlock;
			blocks._blockCamera = camera.GetComponent<Camera>();
			Root("EnemyManager", typeof(EnemyManager));
			Root("AnimalManager", typeof(AnimalManager));
		}

		// The overlay root that TopUIManager keeps across scenes; a second copy destroys itself.
		static void TopUIRoot()
		{
			GameObject root = Root("MenuTopUIRoot", typeof(UIRoot));
			GameObject camera = Child(root, "Camera", typeof(Camera), typeof(UICamera));
			GameObject anchor = Child(camera, "Anchor center", typeof(UIAnchor));
			TopUIManager top = root.AddComponent<TopUIManager>();
			top._menuUIRoot = root.GetComponent<UIRoot>();
			top._anchor = anchor.GetComponent<UIAnchor>();
			Child(top._panelTop.gameObject, "TopUI", typeof(TopUI));
		}

		// The inspector data of the Global object (gaps B.5): one AnimalInfo per animal type in the
		// order of the BlockType enum (the master data's Animal list follows the same rule), the boss,
		// credit and block-level lists.
		static void SetGlobalData(Global global)
		{
			var animals = new List<AnimalInfo>();
			foreach (BlockType t in AnimalTypes())
				animals.Add(new AnimalInfo { _type = t });
			global._animalLevelData = animals.ToArray();
			global._bossData = new List<BossData>();
			for (int i = 0; i < BossCount; i++) global._bossData.Add(new BossData());
			global._creditData = new BossData[CreditCount];
			for (int i = 0; i < CreditCount; i++) global._creditData[i] = new BossData();
			global._blockAttackData = new BlockAttackInfo[BlockLevelCount];
			for (int i = 0; i < BlockLevelCount; i++) global._blockAttackData[i] = new BlockAttackInfo();
		}

		/// <summary>The animal block types, in enum order: the regular animals, then the event animals.</summary>
		public static IEnumerable<BlockType> AnimalTypes()
		{
			foreach (BlockType t in Enum.GetValues(typeof(BlockType)))
				if ((t > BlockType.eAnimalStart && t <= BlockType.blockWC) || (t >= BlockType.blockEventRabbit1 && t < BlockType.eAnimalNum))
					yield return t;
		}
	}
}
