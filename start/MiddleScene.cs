// The match scene (all modes), built in code: cameras, HUD and panels, tutorial tips, the ball, the net and
// the borders, the four player prefabs with their placeholder clips, and ScriptObject with the match scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Z_Sprite;

namespace TennisStart
{
	public static class MiddleScene
	{
		// English wording the scene gives; the scripts set the Chinese (and every value) themselves.
		static readonly Dictionary<string, string> Labels = new Dictionary<string, string>
		{
			["firstServe"] = "First Serve", ["aces"] = "Aces", ["fastestServe"] = "Fastest Serve", ["winners"] = "Winners",
			["totalPointsWin"] = "Total Points Won", ["breakPointsConverted"] = "Break Points Converted",
			["textContinue"] = "Continue", ["textWithdraw"] = "Withdraw", ["textPlayAgain"] = "Rematch", ["textMainMenu"] = "Main Menu",
			["textPrizeTittle"] = "Prize", ["textInfo"] = "Do you really want to quit the Game?\n(You will lose this match!)",
			["textYes"] = "YES", ["textNo"] = "NO", ["matchTittle"] = "MATCH RESULTS", ["textRankingTittle"] = "Ranking", ["textPointsTittle"] = "Points",
		};

		// Tutorial tips: English, Chinese, and the hint hand's start and end (none on the first).
		static readonly (string en, string zh, Vector3 from, Vector3 to)[] Tips =
		{
			("Welcome to the court!", "欢迎来到球场！", default, default),
			("Tap the screen to toss the ball", "点击屏幕抛球", new Vector3(0, -150), new Vector3(0, -150)),
			("Swipe up and left to serve", "向左上滑动发球", new Vector3(150, -150), new Vector3(-150, 0)),
			("Swipe up and right to return", "向右上滑动回球", new Vector3(-150, -150), new Vector3(150, 0)),
			("Swipe up to hit straight", "向上滑动回球", new Vector3(0, -200), new Vector3(0, 100)),
		};

		public static void Build()
		{
			GameManager gm = GameManager.Instance;
			bool two = gm != null && gm.CurrentPlayerMode == PlayerMode.TwoPlayer;
			Font chinese = Art.Font("Chinese");

			// Cameras: one following camera, or one per player with the layout button in two-player mode.
			CameraController Cam(string name)
			{
				var cam = new GameObject(name) { tag = name == "Camera2" ? "Untagged" : "MainCamera" };
				cam.AddComponent<Camera>();
				if (name != "Camera2") cam.AddComponent<AudioListener>();
				return cam.AddComponent<CameraController>();
			}
			CameraManager cameras = null;
			if (!two) Cam("Main Camera");
			else
			{
				cameras = new GameObject("CameraManager").AddComponent<CameraManager>();
				cameras.camera1 = (cameras.cameraController1 = Cam("Camera1")).transform;
				cameras.camera2 = (cameras.cameraController2 = Cam("Camera2")).transform;
				// Start as CameraManager's FaceToFace layout: each camera behind its player, rolled a quarter turn.
				cameras.cameraController1.startRotation = new Vector3(20, 0, -90);
				cameras.cameraController2.startRotation = new Vector3(20, 180, 90);
				cameras.cameraController2.startPosition = new Vector3(0, 7.8f, 25);
				cameras.cameraController2.targetPlayerTag = "Player2";
			}
			foreach (string name in new[] { "AudioSourceButton", "AudioSourceReferee", "AudioSourceAudience" })
				new GameObject(name) { tag = "Audio" }.AddComponent<AudioSource>();

			// HUD (Canvas/GameUI); MenuController holds most of it.
			var script = new GameObject("ScriptObject");
			var scene = script.AddComponent<SceneController>();
			var menu = script.AddComponent<MenuController>();
			var tutorial = script.AddComponent<TutorialManager>();
			Transform canvas = Art.Ui(null, "Canvas").transform, ui = Art.Ui(canvas, "GameUI").transform;
			scene.gameUI = tutorial.gameUI = ui.gameObject;
			var speed = Art.Panel(ui, "SpeedPanel").transform;
			speed.localPosition = new Vector3(0, 300);
			menu.textSpeed = Art.Text(speed, "TextSpeed", "0");
			Transform fraction = Art.Ui(ui, "PanelFraction").transform;
			Transform you = two ? Art.Ui(fraction, "Fraction1").transform : fraction, other = two ? Art.Ui(fraction, "Fraction2").transform : fraction;
			menu.textPlayerName = Art.Text(you, "TextPlayerName");
			menu.textPlayerScore = Art.Text(you, "TextYouScore", "0");
			menu.textPlayerWinSetCount = Art.Text(you, "TextYouWinCount", "0");
			menu.textPlayerGameCount = Art.Text(you, "TextYouGameCount", "0");
			menu.playerServe = Art.Image(you, "PlayerServe", "ServeBall").gameObject;
			menu.textComputerName = Art.Text(other, "TextComputerName");
			menu.textComputerScore = Art.Text(other, "TextComputerScore", "0");
			menu.textComputeWinSetCount = Art.Text(other, "TextComputerWinCount", "0");
			menu.textComputerGameCount = Art.Text(other, "TextComputerGameCount", "0");
			menu.computerServe = Art.Image(other, "ComputerServe", "ServeBall").gameObject;
			menu.textMatchInfo = Art.Text(ui, "TextMatchInfo");
			menu.textMatchInfo.gameObject.SetActive(false);
			menu.buttonPause = Art.Panel(ui, "ButtonPause").transform;
			if (two) cameras.buttonCameraRotate = Art.Panel(ui, "ButtonCameraRotate").transform;
			menu.messagePanel = Art.Panel(ui, "MessagePanel", false).AddComponent<CanvasGroup>();
			menu.textMessageScore = Art.Text(menu.messagePanel.transform, "TextMessageScore");
			menu.imageTieBreak = Art.Image(ui, "ImageTieBreak", "TieBreak", false);
			menu.spriteTieBreak = Art.Sprite("TieBreak_C");
			var set = Art.Panel(ui, "SetPanel", false).AddComponent<AutoFadeOut>();
			set.panel = set.gameObject.AddComponent<CanvasGroup>();
			set.textSet = Art.Text(set.transform, "TextSet");
			set.chineseFont = menu.chineseFont = chinese;
			menu.setPanel = set.gameObject;
			// Beside GameUI, not in it: it must wake (and register) before the tutorial hides GameUI.
			var message = Art.Image(canvas, "Message").gameObject.AddComponent<MessageController>();
			message.imageMessage = message.GetComponent<Image>();
			Fill(message, chinese);
			scene.AceDisplay = Art.Image(ui, "AceDisplay", "Ace", false).gameObject;

			// Tutorial tips, stepped by TutorialManager.
			var tips = Art.Ui(canvas, "TutorialUI");
			scene.tutorlizeUI = tips;
			tutorial.tips = Tips.Select((tip, i) =>
			{
				var help = Art.Panel(tips.transform, "Tip" + i, false).AddComponent<HelpHandController>();
				help.tipContent = tip.en;
				help.tipContent_C = tip.zh;
				help.targetPosition = tip.to;
				help.textTip = Art.Text(help.transform, "TextTip");
				if (i > 0) (help.hand = Art.Image(help.transform, "Hand", "Hand").transform).localPosition = tip.from;
				return help.gameObject;
			}).ToArray();

			// Pause, result, withdraw and prize panels.
			var pause = Art.Panel(canvas, "PausePanel", false).AddComponent<PausePanelControl>();
			menu.pausePanel = pause.transform;
			pause.resume = menu.buttonResume = Art.Panel(pause.transform, "ButtonResume").transform;
			menu.buttonSaveQuit = (pause.saveQuit = Art.Panel(pause.transform, "ButtonSaveQuit")).transform;
			pause.quit = menu.buttonQuit = Art.Panel(pause.transform, "ButtonQuit").transform;
			(menu.imageResume = pause.resume.GetComponent<Image>()).sprite = Art.Sprite("Resume");
			(menu.imageSetting = pause.saveQuit.GetComponent<Image>()).sprite = Art.Sprite("SaveQuit");
			(menu.imageQuit = pause.quit.GetComponent<Image>()).sprite = Art.Sprite("Quit");
			menu.spriteResume = Art.Sprite("Resume_C");
			menu.spriteSetting = Art.Sprite("SaveQuit_C");
			menu.spriteQuit = Art.Sprite("Quit_C");
			menu.textPauseTittle = Art.Text(pause.transform, "TextPauseTitle", "PAUSE");
			Fill(pause, chinese, "TextYou=p_PlayerName", "TextComputer=c_ComputerName", "TextYouTitle=P_Title", "TextComputerTitle=c_Title");
			Nest(pause, "P_Title", "P_Text");
			Nest(pause, "c_Title", "c_Text");

			var win = Art.Panel(canvas, "WinPanel", false).AddComponent<WinPanelController>();
			win.transform.localPosition = new Vector3(-720, 0);	// slid in by ShowResultPanel, out again by Continue/Rematch
			var withdraw = Art.Panel(canvas, "WithdrawPanel", false).AddComponent<WithdrawPanelController>();
			var prize = Art.Panel(canvas, "PrizePanel", false).AddComponent<MatchResultsController>();
			menu.winPanel = win.transform;
			win._menuController = menu;
			win.prizePanel = menu.prizePanel = prize.transform;
			scene.prizePanel = withdraw.prizePanel = prize.gameObject;
			win.withdrawPanel = menu.withdrawPanel = withdraw.gameObject;
			withdraw.winPanel = win.gameObject;
			Fill(win, chinese, "TextYou=p_PlayerName", "TextComputer=c_ComputerName", "TextYouTitle=WP_Title", "TextComputerTitle=wc_Title");
			Nest(win, "WP_Title", "WP_Text");
			Nest(win, "wc_Title", "wc_Text");
			win.textTittle.gameObject.SetActive(false);
			win.buttonMain.SetActive(false);
			win.buttonRematch.gameObject.SetActive(false);
			Fill(withdraw, chinese);
			Fill(prize, chinese);
			menu.uiMaks = Art.Panel(canvas, "UIMask", false);
			var mask = Art.Panel(canvas, "SceneMask");
			mask.AddComponent<CanvasGroup>();
			menu.sceneMask = mask.AddComponent<SceneMask>();

			// The ball, the net and the borders: ground strips just outside the lines the scripts judge by (|x| 4.256,
			// |z| 11.88), so a ball is decided where it lands and a deep ball can still be returned, and the fences
			// (6.4 m behind the baselines, 3.7 m beside the doubles lines) for a ball that bounces in and flies on.
			var ball = new GameObject("Tennis");
			ball.AddComponent<SphereCollider>().radius = 0.03f;
			var move = ball.AddComponent<BallMoveController>();
			move.currentAudioSource = ball.AddComponent<AudioSource>();
			move.tailingEffect = ball.AddComponent<TrailRenderer>();
			move.audioLand = Art.Clip("Land", 0.2f);
			move.audioHitTennis = Art.Clip("HitTennis", 0.2f);
			menu.tennisBall = ball.transform;
			ball.SetActive(false);	// shown by the serve (AnimationServeHit); the tutorial's toss must not drop it
			// A 0.9 m net: returns cross it at ~1–1.2 m and serves at ~1.4 m, so only hits from far behind the baseline
			// net; 0.7 m thick so no 0.02 s step of the fastest ball passes it; above the out-zones, never touching them.
			Zone("Net", new Vector3(0, 0.525f, 0), new Vector3(10, 0.75f, 0.7f)).AddComponent<MiddleNetManager>();
			foreach (var (at, size) in new[] {
				(new Vector3(0, -0.5f, -41.93f), new Vector3(100, 1.2f, 60)), (new Vector3(0, -0.5f, 41.93f), new Vector3(100, 1.2f, 60)),
				(new Vector3(-34.3f, -0.5f, 0), new Vector3(60, 1.2f, 23.86f)), (new Vector3(34.3f, -0.5f, 0), new Vector3(60, 1.2f, 23.86f)),
				(new Vector3(0, 0, -19.3f), new Vector3(100, 40, 2)), (new Vector3(0, 0, 19.3f), new Vector3(100, 40, 2)),
				(new Vector3(-10.15f, 0, 0), new Vector3(2, 40, 100)), (new Vector3(10.15f, 0, 0), new Vector3(2, 40, 100)) })
				Zone("Border", at, size).AddComponent<BorderManager>();

			// Players: prefabs for each side and sex, spawned by SceneController.
			scene.manPlayerPrefab = Model("ManPlayer", "Player", false);
			scene.manComPrefab = Model("ManComputer", "Computer", false);
			scene.womanPlayerPrefab = Model("WomanPlayer", "Player", true);
			scene.womanComPrefab = Model("WomanComputer", "Computer", true);
			scene.bodyTexture_Man = Art.Textures("ManBody", 2);
			scene.headTexture_Man = Art.Textures("ManHead", 2);
			scene.bodyTexture_Woman = Art.Textures("WomanBody", 2);
			scene.headTexture_Woman = Art.Textures("WomanHead", 2);
			scene.shirtTexture_Man = Art.Textures("ManShirt", 4);	// equipment indices 0…3, as the XML and the shop
			scene.shirtTexture_Woman = Art.Textures("WomanShirt", 4);
			scene.hatTexture = Art.Textures("Hat", 4);
			scene.tennisRacketTexture = Art.Textures("Racket", 4);
			scene.headBandTexture = Art.Textures("toudai", 4);
		}

		static GameObject Zone(string name, Vector3 position, Vector3 size)
		{
			var go = new GameObject(name);
			go.transform.position = position;
			var box = go.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = true;
			return go;
		}

		// Placeholder clips for every trigger the controllers set. Hits fire at the wind-up the scripts subtract
		// when they time a run (0.265 s forehand, 0.333 s backhand); a win ends after 2 s and sets up the next point.
		static readonly AnimatorState[] States = MakeStates();

		static AnimatorState[] MakeStates()
		{
			AnimatorState S(string name, float length = 0, params (float, string)[] events)
			{
				var s = new AnimatorState { Name = name, Length = length };
				s.Events.AddRange(events);
				return s;
			}
			var end = new WinAnimationEnd();
			return new[] { S("wait"), S("bounce"), S("serve", 0, (0.5f, "UpdateTips")),
				S("servehit", 1f, (0.25f, "AnimationServeHit"), (0.6f, "AnimationServeHitEnd")), S("dropout"),
				S("glissadeleft"), S("glissaderight"), S("run"), S("serverwait"),
				S("foretwohand", 0.8f, (0.265f, "AnimationHit"), (0.55f, "AnimationHitEnd")),
				S("backhandhitleft", 0.9f, (0.333f, "AnimationHit"), (0.6f, "AnimationHitEnd")) }
				.Concat(Enumerable.Range(1, 3).Select(i => { var w = S("win" + i, 2f); w.Behaviours.Add(end); return w; })).ToArray();
		}

		static GameObject Model(string name, string tag, bool woman)
		{
			var go = new GameObject(name) { tag = tag };
			var animator = go.AddComponent<Animator>();
			foreach (AnimatorState s in States) animator.AddState(s);
			// Both controllers name these fields alike; each material shows on a part of the model.
			dynamic c = tag == "Player" ? go.AddComponent<PlayerController>() : (object)go.AddComponent<ComputerController>();
			if (tag == "Computer") c.currentPlayerTag = PlayerTag.Computer;
			Transform t = go.transform;
			Art.Part(t, "Body", c.bodyMaterial = Art.Material(name + "Body"));
			Art.Part(t, "Head", c.headMaterial = Art.Material(name + "Head"));
			Art.Part(t, "Shirt", c.shirtMaterial = Art.Material(name + "Shirt"));
			Art.Part(t, "Racket", c.tennisRacketMaterial = Art.Material(name + "Racket"));
			c.hatObj = Art.Part(t, "Hat", c.hatMaterial = Art.Material(name + "Hat"));
			c.headBandObj = Art.Part(t, "HeadBand", c.headBandMaterial = Art.Material(name + "HeadBand"));
			c.hairObj = Art.Part(t, "Hair", Art.Material(name + "Hair"));
			if (woman) c.hairObj2 = Art.Part(t, "Hair2", Art.Material(name + "Hair2"));
			c.virtualBall = new GameObject("VirtualBall");
			c.virtualBall.transform.SetParent(t, false);
			Engine.MakePrefab(go);
			return go;
		}

		// Puts the five per-set scores under their title, which the quick game hides.
		static void Nest(MonoBehaviour script, string title, string texts)
		{
			Transform Get(string n) => ((Component)script.GetType().GetField(n).GetValue(script)).transform;
			for (int i = 1; i <= 5; i++) Get(texts + i).SetParent(Get(title), false);
		}

		// Gives each unset public field of a panel script its own child named after the field (texts, images, buttons,
		// containers) or a placeholder asset (sprites, the Chinese font); "A=B" binds field A to the object made for B.
		static void Fill(MonoBehaviour script, Font font, params string[] same)
		{
			Transform root = script.transform;
			FieldInfo Field(string n) => script.GetType().GetField(n);
			foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				string n = f.Name;
				Type t = f.FieldType;
				if (f.GetValue(script) != null || same.Any(s => s.StartsWith(n + "="))) continue;
				object v = t == typeof(Text) ? Art.Text(root, n, Labels.TryGetValue(n, out string label) ? label : "")
					: t == typeof(Image) ? Art.Image(root, n, n)
					: t == typeof(GameObject) || t == typeof(Transform) ? (n.StartsWith("button") ? Art.Panel(root, n) : Art.Ui(root, n))
					: t == typeof(Sprite) ? Art.Sprite(n.Replace("sprite", ""))
					: t == typeof(Font) ? font : (object)null;
				if (v is GameObject g && t == typeof(Transform)) v = g.transform;
				if (v != null) f.SetValue(script, v);
			}
			foreach (string[] ab in same.Select(s => s.Split('=')))
			{
				var made = (Component)Field(ab[1]).GetValue(script);
				Field(ab[0]).SetValue(script, Field(ab[0]).FieldType == typeof(GameObject) ? made.gameObject : made.transform);
			}
		}
	}
}
