// The host's part of the scenes: the engine used to build each scene from its scene file; here one
// builder per scene name creates that scene's root objects with the game's own classes, as blank
// placeholders (their inspector fields are filled by the engine stand-in's placeholder rule), and
// sets the few names and inspector data that the code looks up. Also the short map from prefab
// paths to the script classes they carry where the names differ, and the few references the editor
// wired between a prefab's own objects.
using System;
using System.Collections.Generic;
using System.Reflection;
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
				{ "Prefab/RankItem", new[] { "ItemRank" } },
				{ "Prefab/RankItemMy", new[] { "ItemRank" } },
				{ "Prefab/RankItemCloverSprite", new[] { "UISprite" } },
				{ "Prefab/UIRootLoading", new[] { "PopupLoading" } },
				{ "Prefab/UIRootError", new[] { "PopupError" } },
				{ "Prefab/PopupLastRank", new[] { "PopupLastWeekRanking" } },
				{ "Prefab/PopupLastRan", new[] { "PopupLastWeekRanking" } },
				{ "Prefab/PopupImaPainter", new[] { "PopupimaPainter" } },
				{ "Prefab/PopupMagicSecondsN", new[] { "PopupMagicSeconds" } },
				{ "Prefab/TimesUP", new[] { "TimesUp" } },
				{ "Prefab/PopupAnSynthesis", new[] { "PopupAniSynthesis" } },
				{ "Prefab/AnimalListItemN", new string[0] },
				{ "Prefab/AnimalListItem", new string[0] },
				{ "Prefab/AnimalListMiniItem", new string[0] },
				{ "Prefab/AnimalListMiniItemS", new string[0] },
				{ "Prefab/ScoreText", new[] { "UILabel", "TweenPosition", "TweenColor" } },
				{ "TutorialSupportFree", new[] { "TutorialSupport" } },
				{ "BonusStage", new string[0] },
				{ "BonusStage up", new string[0] },
			})
				EngineHost.PrefabComponents[p.Key] = p.Value;
			// The result's Ready & Start label sits in its own button, whose collider the popup turns
			// off until the result is in.
			EngineHost.PrefabWiring["Prefab/PopupResult"] = go =>
				go.GetComponent<PopupResult>()._readynstartText.transform.parent = Part(go.transform, "Prefab/PopupResult/BtnReady", typeof(BoxCollider)).transform;
			// The times-up fade ends by sending OnEnd to the popup (TimesUp sets only the method name).
			EngineHost.PrefabWiring["Prefab/TimesUP"] = go => go.GetComponent<TimesUp>()._tweenColor.eventReceiver = go;
			// The block upgrade shop's five-level prices each sit in a price button inside a price
			// group: SetUpgrade5BuyOption hides or moves the label's grandparent. Its block preview
			// (_throw) holds an effect as its first child, which the previews switch off.
			EngineHost.PrefabWiring["Prefab/PopupBlockUpgradeShop"] = go =>
			{
				PopupBlockUpgradeShop shop = go.GetComponent<PopupBlockUpgradeShop>();
				((GameObject)Resources.Load("Prefab/ThrowShopEffect")).transform.parent = shop._throw.transform;
				Nest(shop._cherryPrice[1].transform, "Prefab/BlockUpgradeCherry5");
				Nest(shop._jewelPrice.transform, "Prefab/BlockUpgradeGem5");
			};
			// The animal list pages: each holds its first item as child "Line1"; the lists clone it.
			foreach (var page in new[] { Tuple.Create("Prefab/AnimalListItemN", typeof(AnimalListItem)), Tuple.Create("Prefab/AnimalListItem", typeof(AnimalListItem)),
				Tuple.Create("Prefab/AnimalListMiniItem", typeof(AnimalListMiniItem)), Tuple.Create("Prefab/AnimalListMiniItemS", typeof(AnimalListMiniItemS)) })
				EngineHost.PrefabWiring[page.Item1] = go => Part(go.transform, page.Item1 + "/Line1", page.Item2);
			// The animal shop: the slot view (_animal) holds its tree, animal and shadow; the slot
			// button (_btnAnimal) holds its label and background inside its first child.
			EngineHost.PrefabWiring["Prefab/PopupUpgradeShopN"] = go =>
			{
				const string p = "Prefab/PopupUpgradeShopN";
				PopupUpgradeShopN shop = go.GetComponent<PopupUpgradeShopN>();
				SlotView(shop._animal.transform, p);
				SlotButton(shop._btnAnimal, p);
			};
			// The equip popup (from an animal's detail): the same slot views, each with its power
			// label and its background, and the same slot buttons.
			EngineHost.PrefabWiring["Prefab/PopupEquip"] = go =>
			{
				const string p = "Prefab/PopupEquip";
				PopupEquip equip = go.GetComponent<PopupEquip>();
				SlotView(equip._animal.transform, p);
				Part(equip._animal.transform, p + "/_animal/textBg", typeof(UISprite));
				Part(equip._animal.transform, p + "/_animal/Label", typeof(UILabel));
				SlotButton(equip._btnAnimal, p);
			};
			// The synthesis popup's material view (_animalMat, copied for each material) holds the animal.
			EngineHost.PrefabWiring["Prefab/PopupAnSynthesis"] = go =>
				Part(go.GetComponent<PopupAniSynthesis>()._animalMat.transform, "Prefab/PopupAnSynthesis/_animalMat/animal", typeof(UITexture));
			// The item spin's capsule balls rest on the capsule's walls, which are not built here:
			// their rigid bodies do not fall.
			EngineHost.PrefabWiring["Prefab/PopupItemSpin"] = go =>
				go.GetComponent<PopupItemSpin>()._ballObj.AddComponent<Rigidbody>().useGravity = false;
			// The gem shop's rows (plain serialized classes in the editor): each row's labels sit in
			// the row's own object, which the shop hides when it has no product for it.
			EngineHost.PrefabWiring["Prefab/PopupJewelryShop"] = go =>
			{
				const string p = "Prefab/PopupJewelryShop";
				PopupJewelryShop shop = go.GetComponent<PopupJewelryShop>();
				shop.items = new JewelryItem[5];
				for (int i = 0; i < shop.items.Length; i++)
					shop.items[i] = Row<JewelryItem>(go.transform, p + "/items" + i);
				shop.RetentionItem = Row<RetentionItem>(go.transform, p + "/RetentionItem");
				// the 30-day offer's buy button sits in its row (hidden with it) and sends to the shop
				shop.retentionBuyButton.transform.parent = shop.RetentionItem._DiamondCount.transform.parent;
				shop.retentionBuyButton.AddComponent<BoxCollider>();
				UIButtonPoko buy = shop.retentionBuyButton.AddComponent<UIButtonPoko>();
				buy.target = go;
				buy.functionName = "BtnBuyRetentionItem";
				shop.PackageItem = Row<PackageItem>(go.transform, p + "/PackageItem");
			};
			// The one-animal summon: its box shakes (a noise tween) and tells the popup by EndNoise
			// when it stops, which starts the reveal.
			EngineHost.PrefabWiring["Prefab/PopupAniSumm"] = go =>
			{
				TweenNoise noise = go.GetComponent<PopupAniSumm>()._s.gameObject.AddComponent<TweenNoise>();
				noise.eventReceiver = go;
				noise.callWhenFinished = "EndNoise";
			};
			// The message box's Yes button holds its sprite and label, which the code finds by name
			// on copies of the button.
			EngineHost.PrefabWiring["Prefab/PopupMessage"] = go =>
			{
				Transform yes = go.GetComponent<PopupMessage>()._btnYes.transform;
				EngineHost.CreatePlaceholder("Sprite (yes_e)", yes, typeof(UISprite));
				EngineHost.CreatePlaceholder("Label (yes_e)", yes, typeof(UILabel));
			};
			// The friend helper's noise tween tells the popup by EndNoise when it stops, which shows
			// the friend's animal.
			EngineHost.PrefabWiring["Prefab/PopupFriendPoint"] = go =>
			{
				TweenNoise noise = go.GetComponent<PopupFriendPoint>()._noise;
				noise.eventReceiver = go;
				noise.callWhenFinished = "EndNoise";
			};
			// The flying clover/cherry/exp: the flight (position tween) ends in EndMove, which plays
			// the landing scale tween, which ends in End.
			EngineHost.PrefabWiring["Prefab/FlyItem"] = go =>
			{
				TweenPosition move = go.GetComponent<TweenPosition>();
				move.eventReceiver = go;
				move.callWhenFinished = "EndMove";
				TweenScale scale = go.GetComponent<TweenScale>();
				scale.eventReceiver = go;
				scale.callWhenFinished = "End";
			};
			// The board block moves by the position tween on itself and is picked by its box collider
			// (a cell is 82 wide).
			EngineHost.PrefabWiring["Prefab/Block"] = go =>
			{
				Block block = go.GetComponent<Block>();
				UnityEngine.Object.DestroyImmediate(block._tweenPos.gameObject);
				block._tweenPos = go.AddComponent<TweenPosition>();
				go.AddComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
			};
			// The thrown attack ends when its particles have died out (the tutorials wait until no attack
			// effect is left): an effect animation of 5 s that the game's DestroyEndAnimation waits for.
			EngineHost.PrefabWiring["Prefab/_objEffectAttackNormal"] = go =>
			{
				Animation end = go.AddComponent<Animation>();
				end.AddClip(new AnimationClip { name = "end", length = 5f }, "end");
				end.Play("end");
				go.AddComponent<DestroyEndAnimation>();
			};
			// The animal pieces show a model child: on the board (AnimalBlock) and running to attack (Animal).
			EngineHost.PrefabWiring["Prefab/objAnimalBlock"] = go => EngineHost.CreatePlaceholder("block model", go.transform, typeof(MeshFilter), typeof(MeshRenderer));
			EngineHost.PrefabWiring["Prefab/_objAnimal"] = go => EngineHost.CreatePlaceholder("animal model", go.transform, typeof(MeshFilter), typeof(MeshRenderer));
			// The game's animal icon: the animal's picture over its class background.
			EngineHost.PrefabWiring["Prefab/objAnimaIcon"] = go =>
			{
				EngineHost.CreatePlaceholder("icon", go.transform, typeof(UITexture));
				EngineHost.CreatePlaceholder("imgBg", go.transform, typeof(UISprite));
			};
			EngineHost.PlaceholderFieldCounts["Prologue._cut5"] = 24;
			EngineHost.PlaceholderFieldCounts["Prologue._cut"] = 5;
			EngineHost.PlaceholderFieldCounts["ViewRank._lifeClover"] = 5;
			EngineHost.PlaceholderFieldCounts["PopupAniSumm10._summonAnimalItems"] = 10;
			// The cherry shop's six offers.
			foreach (string f in new[] { "_cherryCount", "_price", "_bonus", "_events" })
				EngineHost.PlaceholderFieldCounts["PopupCherryShop." + f] = 6;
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
			LobbyPrefab();
			Root("M_Script", typeof(M_Script));
			TopUIRoot();
		}

		// The lobby prefab as the editor made it: its root carries NGUI's UIRoot scale (2 / screen
		// height), which ItemRank's rule for rows scrolled out of view (|y| > 2) relies on, and the
		// friend and own rows are prefabs of their own: the friend row's clover button holds its
		// sprite and sends to the row.
		static void LobbyPrefab()
		{
			GameObject menu = (GameObject)Resources.Load("Prefab/MenuUIRoot");
			menu.transform.localScale = Vector3.one * (2f / Screen.height);
			GameObject row = (GameObject)Resources.Load("Prefab/RankItem");
			ItemRank item = row.GetComponent<ItemRank>();
			if (item._btnClover == null || item._btnClover.gameObject != item.btnClover)
			{
				((GameObject)Resources.Load("Prefab/RankItemCloverSprite")).transform.parent = item.btnClover.transform;
				item.btnClover.AddComponent<BoxCollider>();
				item._btnClover = item.btnClover.AddComponent<UIButtonPoko>();
				item._btnClover.target = row;
				item._btnClover.functionName = "BtnClover";
			}
			ViewRank view = menu.GetComponent<ViewRank>();
			view._rankItemPrefab = row;
			// The player's own row: its comment field writes to the comment label.
			ItemRank mine = ((GameObject)Resources.Load("Prefab/RankItemMy")).GetComponent<ItemRank>();
			mine.inputText.label = mine.textMessage;
			view._rankItemMyPrefab = mine.gameObject;
			// The ranking list scrolls: the grid is the scroll view's content, whose offset ViewRank
			// reads from _gridTransform, and a drag on a row moves it.
			if (view._gridTransform != view._grid.transform)
			{
				view._gridTransform = view._grid.transform;
				view._grid.gameObject.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
				row.AddComponent<UIDragScrollView>();
				mine.gameObject.AddComponent<UIDragScrollView>();
			}
		}

		static void BuildGame()
		{
			TopUIRoot();
			Root("LevelManager", typeof(LevelManager));
			GameObject uiRoot = Root("UI Root (3D)", typeof(UIRoot));
			// NGUI's scale (2 / screen height) and its orthographic camera, which sees from -10 to 10:
			// blocks are picked by a sphere cast from the pointer through that camera.
			uiRoot.transform.localScale = Vector3.one * (2f / Screen.height);
			GameObject camera = Child(uiRoot, "Camera", typeof(Camera), typeof(UICamera));
			Camera uiCamera = camera.GetComponent<Camera>();
			uiCamera.orthographic = true;
			uiCamera.orthographicSize = 1f;
			uiCamera.nearClipPlane = -10f;
			uiCamera.farClipPlane = 10f;
			GameObject anchor = Child(uiRoot, "Anchor up", typeof(UIAnchor));
			GameObject panelUI = Child(anchor, "Panel UI", typeof(UIPanel));
			Child(panelUI, "pbrRainbow", typeof(UISlider));
			GameObject panelBlock = Child(uiRoot, "Panel Block", typeof(UIPanel));

			UIManager ui = Child(panelUI, "UIManager", typeof(UIManager)).GetComponent<UIManager>();
			ui._panelBlock = panelBlock.GetComponent<UIPanel>();
			BlockManager blocks = Root("BlockManager", typeof(AudioSource), typeof(BlockManager)).GetComponent<BlockManager>();
			blocks._panelBlock = ui._panelBlock;
			blocks._blockCamera = uiCamera;
			UnityEngine.Object.DestroyImmediate(blocks._objBlock.gameObject);
			blocks._objBlock = ((GameObject)Resources.Load("Prefab/Block")).GetComponent<Block>();
			foreach (FieldInfo f in typeof(BlockManager).GetFields())
				if (f.Name.StartsWith("_obj") && f.Name != "_objBlock") Prefab(blocks, f.Name);
			Prefab(ui, "_objScore", "_objScoreF", "_objDamage", "_objCombo", "_objLucky", "_objBlueberry");
			Prefab(Root("EnemyManager", typeof(EnemyManager)).GetComponent<EnemyManager>(), "_objEffectAttack", "_objEffectAttackB", "_objEffectDamage0");
			// The boss gauge's bar is its first child: a boss's change stretches it. The bosses' panel
			// is under the UI root, whose NGUI scale their world bounds (the attacks' aim) rely on.
			EnemyManager enemies = UnityEngine.Object.FindObjectOfType<EnemyManager>();
			Child(enemies._enemyGauge.gameObject, "Bar", typeof(UISprite));
			enemies._panelGame.transform.SetParent(uiRoot.transform, false);
			Prefab(Root("AnimalManager", typeof(AnimalManager)).GetComponent<AnimalManager>(), "objAnimalBlock", "objAnimaIcon", "_objAnimal");
			// Last: its Awake builds the stage and opens the tutorial, which looks up the panels above.
			// Its scenery meshes carry materials (the stage sets their textures in Awake), so it wakes
			// once they are in place.
			GameObject gmObject = new GameObject("GameManager");
			gmObject.SetActive(false);
			EngineHost.MarkPlaceholder(gmObject);
			gmObject.AddComponent<AudioSource>();
			GameManager gm = gmObject.AddComponent<GameManager>();
			foreach (GameObject mesh in new[] { gm._meshGround, gm._meshPlant, gm._meshMountain, gm._meshSky, gm._meshTree, gm._meshBoss })
				mesh.renderer.sharedMaterial = new Material();
			Prefab(gm, "_objText");
			gmObject.SetActive(true);
		}

		// The overlay root that TopUIManager keeps across scenes; a second copy destroys itself.
		static void TopUIRoot()
		{
			GameObject root = Root("MenuTopUIRoot", typeof(UIRoot));
			root.transform.localScale = Vector3.one * (2f / Screen.height);	// NGUI's UIRoot scale, as in LobbyPrefab
			GameObject camera = Child(root, "Camera", typeof(Camera), typeof(UICamera));
			GameObject anchor = Child(camera, "Anchor center", typeof(UIAnchor));
			TopUIManager top = root.AddComponent<TopUIManager>();
			top._menuUIRoot = root.GetComponent<UIRoot>();
			top._anchor = anchor.GetComponent<UIAnchor>();
			Child(top._panelTop.gameObject, "TopUI", typeof(TopUI));
			UnityEngine.Object.DestroyImmediate(top._objFlyItem.gameObject);
			top._objFlyItem = ((GameObject)Resources.Load("Prefab/FlyItem")).GetComponent<FlyItem>();
			UnityEngine.Object.DestroyImmediate(top.objPopupAniSumm);
			UnityEngine.Object.DestroyImmediate(top.objPopupAniSumm10);
			UnityEngine.Object.DestroyImmediate(top.objPopupGiftOfHobby);
			top.objPopupAniSumm = (GameObject)Resources.Load("Prefab/PopupAniSumm");
			top.objPopupAniSumm10 = (GameObject)Resources.Load("Prefab/PopupAniSumm10");
			top.objPopupGiftOfHobby = (GameObject)Resources.Load("Prefab/PopupGiftOfHavi");
		}

		// A blank object of a prefab (an asset loaded from path, named after its last segment) under parent.
		static GameObject Part(Transform parent, string path, params Type[] components)
		{
			GameObject go = (GameObject)Resources.Load(path);
			go.transform.parent = parent;
			foreach (Type t in components)
				go.AddComponent(t);
			return go;
		}

		// A plain serialized row: an object at path under parent, holding one blank object for each
		// component field of the row, named after the field.
		static T Row<T>(Transform parent, string path) where T : new()
		{
			T row = new T();
			Transform group = Part(parent, path).transform;
			foreach (System.Reflection.FieldInfo f in typeof(T).GetFields())
				if (typeof(Component).IsAssignableFrom(f.FieldType))
					f.SetValue(row, Part(group, path + "/" + f.Name, f.FieldType).GetComponent(f.FieldType));
			return row;
		}

		// An animal slot view: its tree (fades in when the slot opens), the animal and its shadow.
		static void SlotView(Transform view, string prefab)
		{
			Part(view, prefab + "/" + view.name + "/tree", typeof(UITexture), typeof(TweenColor));
			Part(view, prefab + "/" + view.name + "/animal", typeof(UITexture), typeof(TweenPosition));
			Part(view, prefab + "/" + view.name + "/shadow");
		}

		// An animal slot button: its face (first child) with label and background.
		static void SlotButton(GameObject button, string prefab)
		{
			string p = prefab + "/" + button.name;
			button.AddComponent<BoxCollider>();
			button.AddComponent<UIButtonPoko>();
			Transform face = Part(button.transform, p + "/Face").transform;
			Part(face, p + "/Face/Label", typeof(UILabel));
			Part(face, p + "/Face/Background", typeof(UISprite));
		}

		// Puts a prefab's object into a group (asset at path + "Group") inside a button (path + "Button").
		static void Nest(Transform t, string path)
		{
			Transform group = ((GameObject)Resources.Load(path + "Group")).transform;
			Transform button = ((GameObject)Resources.Load(path + "Button")).transform;
			group.parent = t.parent;
			button.parent = group;
			t.parent = button;
		}

		// Fields holding prefabs that the code clones get blank prefab assets, as in the editor: a blank
		// scene child in their place would run as a live object (an effect destroys itself at once).
		static void Prefab(Component owner, params string[] fields)
		{
			foreach (string name in fields)
			{
				FieldInfo f = owner.GetType().GetField(name);
				UnityEngine.Object old = (UnityEngine.Object)f.GetValue(owner);
				if (old != null) UnityEngine.Object.DestroyImmediate(old is Component ? ((Component)old).gameObject : old);
				GameObject asset = (GameObject)Resources.Load("Prefab/" + name);
				f.SetValue(owner, f.FieldType == typeof(GameObject) ? (object)asset : asset.GetComponent(f.FieldType));
			}
		}

		// The inspector data of the Global object: one AnimalInfo per animal type in the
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
