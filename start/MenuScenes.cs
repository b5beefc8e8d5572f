// The scenes the start program builds in code: the registry, the loading scene and the main menu (both languages).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.ZUI;
using Z_Sprite;

namespace TennisStart
{
	/// <summary>
	/// Pairs each scene name the program loads with the method that builds that scene, handing both
	/// to Engine.RegisterScene.
	/// </summary>
	public static class Scenes
	{
		public static void RegisterAll()
		{
			// The loading scene is where GameManager is created, so the menu and match scenes can
			// rely on GameManager.Instance only if they are reached through it.
			Engine.RegisterScene("LoadingScene", MenuScenes.Loading);
			// The scripts switch the texts themselves, so both menu scenes are one build.
			Engine.RegisterScene("MainMenuScene", MenuScenes.MainMenu);
			Engine.RegisterScene("MainMenuScene_C", MenuScenes.MainMenu);
			Engine.RegisterScene("MiddleScene", MiddleScene.Build);
		}
	}

	public static class MenuScenes
	{
		/// <summary>
		/// MiddleScene.Build sizes its equipment texture arrays with the literal 4, not this
		/// constant, so a change here has to be made there too.
		/// </summary>
		const int Items = 4;	// equipment per type: the XML uses indices 0…3

		/// <summary>
		/// Builds the GameManager with Dontdestroy so it outlives this scene, fills its four
		/// head-sprite arrays, and puts up the loading image along with the sprite LoadingScene can
		/// swap in.
		/// </summary>
		public static void Loading()
		{
			var gm = new GameObject("GameManager").AddComponent<GameManager>();
			gm.gameObject.AddComponent<Dontdestroy>();
			// Each call parses the XML again and makes new sprites, but all four arrays follow the
			// file's order, so index i names the same player in the full and the small set.
			gm.manHeadSprites = Art.Heads("Man");
			gm.womanHeadSprites = Art.Heads("Woman");
			gm.manHeadSpritesSmall = Art.Heads("Man");
			gm.womanHeadSpritesSmall = Art.Heads("Woman");
			var canvas = Art.Ui(null, "Canvas");
			var loading = canvas.AddComponent<LoadingScene>();
			loading.imageLoading = Art.Image(canvas.transform, "ImageLoading", "Loading");
			loading.spriteLoading = Art.Sprite("LoadingC");
		}

		/// <summary>
		/// Builds the menu scene: a camera, three tagged audio sources, and a canvas whose
		/// MainMenuController receives every panel, button and label built below.
		/// </summary>
		public static void MainMenu()
		{
			var cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.AddComponent<Camera>();
			cam.AddComponent<AudioListener>();
			foreach (string name in new[] { "AudioSourceButton", "AudioSourceReferee", "AudioSourceAudience" })
				new GameObject(name) { tag = "Audio" }.AddComponent<AudioSource>();

			var canvas = Art.Ui(null, "Canvas").transform;
			var menu = canvas.gameObject.AddComponent<MainMenuController>();
			// Every panel starts hidden; ShowSpecialUI opens what the stored state needs.
			var main = Panel(canvas, "MainUI", out menu.mainUIPanel);
			menu.buttonGrandslam = Button(main, "ButtonGrandslam").transform;
			menu.buttonExhibition = Button(main, "ButtonExhibition").transform;
			menu.buttonTwoPeople = Button(main, "ButtonTwoPeople").transform;
			menu.buttonSetting = Button(main, "ButtonSetting").transform;
			menu.buttonRate = Button(main, "ButtonRate").transform;
			menu.buttonMore = Button(main, "ButtonMore").transform;
			// Sits directly under the canvas rather than in MainUI and starts hidden, so hiding
			// MainUI does not hide it.
			menu.buttonEquipment = Art.Panel(canvas, "ButtonEquipment", false);

			var courts = Panel(canvas, "ModelSelect", out menu.modelSelectPanel);
			// Court writes the price as the button's label, so 150000 shows as "150000".
			menu.buttonHardField = Court(courts, "ButtonHard", 150000, out menu.textHardCoin);
			menu.buttonClayField = Court(courts, "ButtonClay", 300000, out menu.textClayCoin);
			menu.buttonGrassField = Court(courts, "ButtonGrass", 600000, out menu.textGrassCoin);

			var common = Panel(canvas, "Common", out menu.commonPanel);
			menu.buttonBack = Button(common, "ButtonBack").transform;
			// The top bar is made with Art.Ui's default of active, so money and the coin button
			// show even while every panel is hidden.
			var top = Art.Ui(canvas, "TopBar").transform;
			menu.panelMoney = Art.Panel(top, "PanelMoney").transform;
			menu.textMoney = Art.Text(menu.panelMoney, "TextMoney");
			menu.panelDiamonds = Art.Panel(top, "PanelDiamonds").transform;
			menu.buttonGetCoin = Button(top, "ButtonGetCoin").transform;
			menu.buttonRace = Art.Panel(canvas, "ButtonRace", false);

			// The panel starts inactive, so QuicklyGamePanel's Awake and OnEnable wait until it is
			// first shown; by then its image fields are set and a new opponent is drawn on every
			// opening.
			var quick = Panel(canvas, "QuickGame", out menu.quicklyGamePanel).gameObject.AddComponent<QuicklyGamePanel>();
			quick.imagePlayer = Art.Image(quick.transform, "ImagePlayer");
			quick.imageComputer = Art.Image(quick.transform, "ImageComputer");
			menu.buttonOne = Button(quick.transform, "ButtonOne");
			menu.buttonThree = Button(quick.transform, "ButtonThree");
			menu.buttonFive = Button(quick.transform, "ButtonFive");

			// Every control is assigned while the panel is still inactive, which
			// SettingPanel.OnEnable needs because it writes to all of them.
			var setting = Panel(canvas, "Setting", out menu.settingPanel).gameObject.AddComponent<SettingPanel>();
			setting.buttonDifficultyDown = Button(setting.transform, "ButtonDifficultyDown");
			setting.textDifficulty = Art.Text(setting.transform, "TextDifficulty");
			setting.buttonDifficultyUp = Button(setting.transform, "ButtonDifficultyUp");
			setting.toggleTieBreak = Art.Toggle<Toggle>(setting.transform, "ToggleTieBreak");
			setting.toggleEffectMusic = Art.Toggle<Toggle>(setting.transform, "ToggleEffectMusic");
			setting.toggleBgMusic = Art.Toggle<Toggle>(setting.transform, "ToggleBgMusic");
			setting.sliderBgVolume = Art.Panel(setting.transform, "SliderBgVolume").AddComponent<Slider>();

			// Promotion sets menu.buttonContinue. CoinToss reads menu.buttonRace, so it has to
			// come after the top-bar block that creates that button.
			menu.promotionPanel = Promotion(canvas, menu);
			menu.coinTossPanel = CoinToss(canvas, menu);
			menu.equipPanel = Equip(canvas);
			var quit = Panel(canvas, "QuitPanel", out menu.quitPanel);
			menu.buttonQuitYes = Button(quit, "ButtonYes");
			menu.buttonQuitNo = Button(quit, "ButtonNo");

			// The mask is shown at load; MainMenuController.Start fades it in and hides it.
			var mask = Art.Panel(canvas, "SceneMask");
			mask.AddComponent<CanvasGroup>();
			menu.sceneMask = mask.AddComponent<SceneMask>();
			// Built last because it copies menu.quitPanel and menu.sceneMask; built any earlier,
			// those references would still be null.
			menu.choosePlayerPanel = ChoosePlayer(canvas, menu);
		}

		/// <summary>
		/// One call both fills a controller field with the new hidden panel and returns that
		/// panel's transform as the parent for its children.
		/// </summary>
		static Transform Panel(Transform parent, string name, out GameObject field) => (field = Art.Panel(parent, name, false)).transform;
		/// <summary>
		/// Adds no Button component; the object is only a blank image, and clicks are hooked up by
		/// the scripts.
		/// </summary>
		static GameObject Button(Transform parent, string name) => Art.Panel(parent, name);

		/// <summary>
		/// Returns the button's transform for the caller's field and passes out the label, so a
		/// controller can rewrite the price later.
		/// </summary>
		static Transform Court(Transform parent, string name, int price, out Text label)
		{
			var button = Button(parent, name).transform;
			label = Art.Text(button, "TextCoin", price.ToString());
			return button;
		}

		static GameObject ChoosePlayer(Transform canvas, MainMenuController menu)
		{
			var panel = Art.Panel(canvas, "ChoosePlayer", false).AddComponent<ChoosePlayerPanel>();
			var t = panel.transform;
			panel.imageHeadPortrait = Art.Image(t, "Head");
			Art.Text(t, "PlayerName");
			panel.buttonLeft = Button(t, "ButtonLeft");
			panel.buttonRight = Button(t, "ButtonRight");
			panel.buttonContinue = Button(t, "ButtonContinue");
			panel.buttonBack = Button(t, "ButtonBack");
			var gender = panel.gameObject.AddComponent<ToggleGroup>();
			// Both gender toggles share one ToggleGroup, so turning ToggleMan on turns this one
			// off; the woman side starts selected.
			panel.womanToggle = Art.Toggle<ZToggle>(t, "ToggleWoman", gender, true);
			panel.manToggle = Art.Toggle<ZToggle>(t, "ToggleMan", gender);
			panel.mainMenu = menu;
			panel.quitPanel = menu.quitPanel;
			panel.sceneMask = menu.sceneMask;
			return panel.gameObject;
		}

		/// <summary>
		/// The bracket: per side (L, R) four first-round panels, two quarter-finals and the upper panel
		/// (semi-final). A winner is saved under side + "proWin" + key: the first round's keys are
		/// 6, 20, 42, 72, a later panel's key is the product of its feeders' keys (120, 3024, 362880).
		/// </summary>
		static GameObject Promotion(Transform canvas, MainMenuController menu)
		{
			var panel = Art.Panel(canvas, "Promotion", false).AddComponent<PromotionPanel>();
			var t = panel.transform;
			panel.bgTransform = (RectTransform)Art.Ui(t, "Bg").transform;
			int[] keys = { 6, 20, 42, 72 };
			var first = Enumerable.Empty<VSPanelControl>();
			foreach (string side in new[] { "L", "R" })
			{
				// Only the index i is used here, for the names R16_L0…R16_L3; first-round panels
				// get floor 0 and no feeders.
				var r16 = keys.Select((k, i) => Vs(t, "R16_" + side + i, side, 0)).ToArray();
				// Each quarter-final is fed by two adjacent first-round panels and carries their
				// keys, for example 6 and 20 for QF_L0.
				var qf = new[] { Vs(t, "QF_" + side + 0, side, 1, r16[0], keys[0], r16[1], keys[1]), Vs(t, "QF_" + side + 1, side, 1, r16[2], keys[2], r16[3], keys[3]) };
				var sf = Vs(t, "SF_" + side, side, 2, qf[0], keys[0] * keys[1], qf[1], keys[2] * keys[3]);
				if (side == "L") panel.leftUpperPanel = sf; else panel.rightUpperPanel = sf;
				// Left panels are appended before right ones, so vsPanelsLevel1 holds L0…L3 then
				// R0…R3, eight panels.
				first = first.Concat(r16);
			}
			panel.vsPanelsLevel1 = first.ToArray();
			// The two finalist images start hidden while their question-mark images show.
			var final = Art.Ui(t, "Final").transform;
			panel.imagePlayer1 = Art.Image(final, "ImagePlayer1", null, false);
			panel.imageQuestionMask1 = Art.Image(final, "QuestionMask1", "QuestionMark").gameObject;
			panel.imagePlayer2 = Art.Image(final, "ImagePlayer2", null, false);
			panel.imageQuestionMask2 = Art.Image(final, "QuestionMask2", "QuestionMark").gameObject;
			menu.buttonContinue = Button(t, "ButtonContinue");
			return panel.gameObject;
		}

		/// <summary>
		/// Floor counts rounds from 0 (first round) to 2 (semi-final). A first-round panel keeps
		/// the defaults: no feeders and indices of 0.
		/// </summary>
		static VSPanelControl Vs(Transform parent, string name, string side, int floor, VSPanelControl up = null, int upIndex = 0, VSPanelControl bottom = null, int bottomIndex = 0)
		{
			var vs = Art.Ui(parent, name).AddComponent<VSPanelControl>();
			vs.position = side;
			vs.currentFloor = floor;
			vs.upPanel = up;
			vs.upIndex = upIndex;
			vs.bottomPanel = bottom;
			vs.bottomIndex = bottomIndex;
			// "player" and "computer" mean the upper and lower slot.
			var info = (vs.vsInfo = Art.Ui(vs.transform, "Info", false)).transform;
			vs.playerBG = Art.Image(info, "UpHighlight", "Highlight", false).gameObject;
			vs.playerHeadPortrait = Art.Image(info, "UpHead");
			vs.playerName = Art.Text(info, "UpName");
			vs.computerBG = Art.Image(info, "BottomHighlight", "Highlight", false).gameObject;
			vs.computerHeadPortrait = Art.Image(info, "BottomHead");
			vs.computerName = Art.Text(info, "BottomName");
			// Parented to the panel rather than to Info, so it can show while Info stays hidden.
			vs.questionMask = Art.Image(vs.transform, "QuestionMask", "QuestionMark", false).gameObject;
			return vs;
		}

		static GameObject CoinToss(Transform canvas, MainMenuController menu)
		{
			var panel = Art.Panel(canvas, "CoinToss", false).AddComponent<CoinTossPanel>();
			panel.mainMenuController = menu;
			panel.imagePlayer = Art.Image(panel.transform, "ImagePlayer");
			panel.imageComputer = Art.Image(panel.transform, "ImageComputer");
			panel.buttonToss = Button(panel.transform, "ButtonToss");
			panel.buttonRace = menu.buttonRace;
			panel.coin = Art.Image(panel.transform, "Coin", "Coin").transform;
			// The coin carries its own AudioSource, with a 2 s clip for the length of the toss.
			panel.coin.gameObject.AddComponent<AudioSource>().clip = Art.Clip("CoinToss", 2f);
			// Up and back down over the toss.
			panel.coinCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
			return panel.gameObject;
		}

		/// <summary>The shop: four tabs, one list per type, the man's and the woman's preview models.</summary>
		static GameObject Equip(Transform canvas)
		{
			// The four tabs share one ToggleGroup, so at most one tab is on at a time.
			var p = Art.Panel(canvas, "Equip", false).AddComponent<EquipPanelControl>();
			var t = p.transform;
			var tabs = p.gameObject.AddComponent<ToggleGroup>();
			p.toggleTennisRacket = Art.Toggle<Toggle>(t, "TabRacket", tabs);
			p.toggleHeadBand = Art.Toggle<Toggle>(t, "TabHeadBand", tabs);
			p.toggleHat = Art.Toggle<Toggle>(t, "TabHat", tabs);
			p.toggleShirt = Art.Toggle<Toggle>(t, "TabShirt", tabs);
			// Each list's callback is a method of this EquipPanelControl; the type string prefixes
			// the item names and sprites, with "N" used for shirts.
			p.scrollViewTennisRacket = List(t, "ListRacket", "Racket", p.TennisRacketSelect);
			p.scrollViewHeadBand = List(t, "ListHeadBand", "toudai", p.HeadBandSelect);
			p.scrollViewHat = List(t, "ListHat", "Hat", p.HatSelect);
			p.scrollViewShirt = List(t, "ListShirt", "N", p.ShirtSelect);

			// Body and head have two textures each; the three equipment types and the shirts have
			// Items textures each.
			p.textureBody = Art.Textures("ManBody", 2);
			p.textureHead = Art.Textures("ManHead", 2);
			p.textureShirt = Art.Textures("ManShirt", Items);
			p.w_TextureBody = Art.Textures("WomanBody", 2);
			p.w_TextureHead = Art.Textures("WomanHead", 2);
			p.w_TextureShirt = Art.Textures("WomanShirt", Items);
			p.textureTennisRacket = Art.Textures("Racket", Items);
			p.textureHeadBand = Art.Textures("toudai", Items);
			p.textureHat = Art.Textures("Hat", Items);

			var man = (p.manPlayerModel = new GameObject("ManModel")).transform;
			man.SetParent(t, false);
			man.gameObject.SetActive(false);
			// The part and the panel's field hold the same Material instance, so whatever the
			// panel does to it shows on the part.
			Art.Part(man, "Body", p.materialBody = Art.Material("ManBody"));
			Art.Part(man, "Head", p.materialHead = Art.Material("ManHead"));
			Art.Part(man, "Shirt", p.materialShirt = Art.Material("ManShirt"));
			Art.Part(man, "Racket", p.materialTennisRacket = Art.Material("ManRacket"));
			// Hat and headband start hidden; the two hair parts get materials the panel keeps no
			// reference to.
			p.manHat = Art.Part(man, "Hat", p.materialHat = Art.Material("ManHat"), false);
			p.manHeadBand = Art.Part(man, "HeadBand", p.materialHeadBand = Art.Material("ManHeadBand"), false);
			p.manHair1 = Art.Part(man, "Hair1", Art.Material("Hair"));
			p.manHair2 = Art.Part(man, "Hair2", Art.Material("Hair"));

			var woman = (p.womanPlayerModel = new GameObject("WomanModel")).transform;
			woman.SetParent(t, false);
			woman.gameObject.SetActive(false);
			Art.Part(woman, "Body", p.w_MaterialBody = Art.Material("WomanBody"));
			Art.Part(woman, "Head", p.w_MaterialHead = Art.Material("WomanHead"));
			Art.Part(woman, "Shirt", p.w_MaterialShirt = Art.Material("WomanShirt"));
			Art.Part(woman, "Racket", p.w_MaterialTennisRacket = Art.Material("WomanRacket"));
			p.womanHat = Art.Part(woman, "Hat", p.w_MaterialHat = Art.Material("WomanHat"), false);
			p.womanHeadBand = Art.Part(woman, "HeadBand", p.w_MaterialHeadBand = Art.Material("WomanHeadBand"), false);
			return p.gameObject;
		}

		/// <summary>
		/// One shop list: items type0…type3, each an EquipmentInfo whose select toggle calls select(index)
		/// when it turns on (the scene's event). Shirts (N) have the woman's own sprites.
		/// </summary>
		static GameObject List(Transform parent, string name, string type, Action<int> select)
		{
			var list = Art.Ui(parent, name, false);
			// One ToggleGroup per list, so selecting an item clears the one selected before.
			var group = list.AddComponent<ToggleGroup>();
			for (int i = 0; i < Items; i++)
			{
				// The loop variable is captured by a fresh copy for each item; capturing i itself
				// would leave every listener seeing its final value, 4.
				int index = i;
				var item = Art.Ui(list.transform, type + i);
				var info = item.AddComponent<EquipmentInfo>();
				info.toggleSelect = item.AddComponent<Toggle>();
				info.toggleSelect.group = group;
				// Only the on event calls select, so moving from item 1 to item 2 calls select(2)
				// exactly once.
				info.toggleSelect.onValueChanged.AddListener(on => { if (on) select(index); });
				info.imageEquip = Art.Image(item.transform, "Icon");
				info.spriteEquip = Art.Sprite(type + i);
				// Only shirt lists are flagged; here the woman's sprite has the same name as the
				// man's.
				info.needDistinction = type == "N";
				info.w_SpriteEquip = Art.Sprite(type + i);
				info.attributeText = Art.Text(item.transform, "Attribute");
				var price = (info.pricePanel = Art.Panel(item.transform, "Price")).transform;
				info.spriteDiamonds = Art.Sprite("Diamond");
				info.spriteMoney = Art.Sprite("Money");
				info.imageIcon = Art.Image(price, "Icon");
				// The price icon starts on the diamond sprite; spriteMoney is stored for a switch.
				info.imageIcon.sprite = info.spriteDiamonds;
				info.priceText = Art.Text(price, "Text");
				info.buttonBuy = Button(price, "ButtonBuy");
				// Both prices go up by 50000 per step, so item 2 costs 150000. Rackets add 5 power
				// per step (item 3 gives 20); every other type adds 2 speed per step (item 3 gives
				// 8).
				info.priceDiamonds = info.priceMoney = 50000 * (i + 1);
				if (type == "Racket") info.powerAttributeUp = 5 * (i + 1);
				else info.speedAttributeUp = 2 * (i + 1);
			}
			return list;
		}
	}
}
