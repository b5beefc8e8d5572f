using System.Linq;
using UnityEngine;
using Xunit;

namespace TennisTests
{
	/// <summary>GameManager and Util rules, first-run defaults, and the engine running the game's own classes.</summary>
	public class CoreTests
	{
		/// <summary>A real GameManager from the built LoadingScene, before LoadingScene.Start seeds anything.</summary>
		static GameManager Manager() { new Game(); return GameManager.Instance; }

		/// <summary>From the main menu into a quick one-game match.</summary>
		static Game ToMatch()
		{
			var g = new Game();
			// The first wait of 5 seconds gets past the loading scene's four seconds (see the
			// loading-scene test), and the later waits let each screen open before the next click.
			g.Do("wait 5", "click Canvas/MainUI/ButtonExhibition", "wait 1", "click Canvas/ChoosePlayer/ButtonContinue", "wait 1",
				"click Canvas/QuickGame/ButtonOne", "click Canvas/ButtonRace", "wait 3");
			Assert.Equal("MiddleScene", Engine.CurrentSceneName);
			return g;
		}

		#region GameManager and Util rules
		[Fact]
		public void EquipPropStoresNameAndIndexUnderKeyName()
		{
			var gm = Manager();
			gm.EquipProp("Hat", 2);
			Assert.Equal("Hat2", PlayerPrefs.GetString("keyHat"));
			Assert.Equal(2, gm.GetEquipPropIndex("Hat"));
			Assert.True(gm.JudgeEquipProp("Hat2"));
			Assert.False(gm.JudgeEquipProp("Hat1"));
			// A negative index is stored as it is, so the saved name becomes Hat-1, and Hat1 still
			// does not match it.
			gm.EquipProp("Hat", -1);
			Assert.Equal("Hat-1", PlayerPrefs.GetString("keyHat"));
			Assert.Equal(-1, gm.GetEquipPropIndex("Hat"));
			Assert.False(gm.JudgeEquipProp("Hat1"));
		}

		[Fact]
		public void NeverEquippedSlotGivesMinusOneAndFalse()
		{
			var gm = Manager();
			Assert.Equal(-1, gm.GetEquipPropIndex("Racket"));
			Assert.False(gm.JudgeEquipProp("Racket0"));
		}

		[Theory]
		[InlineData(-1, 2)]
		[InlineData(3, 0)]
		[InlineData(2, 2)]
		public void DifficultyLevelWrapsAtBothEnds(int set, int expected)
		{
			var gm = Manager();
			// Values outside 0..2 wrap around, so -1 becomes 2 and 3 becomes 0, and the saved key
			// holds the wrapped value.
			gm.DifficultyLevel = set;
			Assert.Equal(expected, gm.DifficultyLevel);
			Assert.Equal(expected, Game.Pref("difficultyLevel"));
		}

		[Theory]
		[InlineData(FieldMode.Hard, 3)]
		[InlineData(FieldMode.Clay, 4)]
		[InlineData(FieldMode.Grass, 5)]
		public void ResetPromotionTakesTheFieldWeightOffProField(FieldMode field, int weight)
		{
			var gm = Manager();
			gm.SelectedField = field;
			// 12 is 3 + 4 + 5, the weights of all three courts, so resetting one court leaves 9, 8
			// or 7.
			gm.SetPromotionField(12);
			gm.SetPromotionWinner("R", 362880, 7);
			gm.PromotionLevel = 3;
			gm.ResetPromotion(field);
			Assert.Equal(12 - weight, Game.Pref("proField"));
			Assert.Equal(-1, gm.GetPromotionWinner("R", 362880));
			Assert.Equal(-1, gm.PromotionLevel);
			// A total that does not hold the court, here the other two, is left as it is.
			gm.ResetPromotion(field);
			Assert.Equal(12 - weight, gm.GetPromotionField());
			// Every court's level is cleared, not the selected court's, and only paid courts are taken out.
			gm.PromotionLevel = 2;
			gm.SelectedField = field == FieldMode.Hard ? FieldMode.Clay : FieldMode.Hard;
			gm.ResetAllPromotion();
			Assert.Equal(-1, Game.Pref(field + "proLevel"));
			// 3, 4, 5, 7, 8, 9 and 12 are all the sums of one or more of the weights 3, 4 and 5,
			// and each of them is cleared to 0.
			foreach (int paid in new[] { 3, 4, 5, 7, 8, 9, 12 })
			{
				PlayerPrefs.SetInt("proField", paid);
				gm.ResetAllPromotion();
				Assert.Equal(0, gm.GetPromotionField());
			}
		}

		[Theory]
		[InlineData(-1.25f, 5f, 0.2929f)]	// both roots positive: the earlier one
		[InlineData(1.25f, 0f, 0.7071f)]	// one root negative: the other one
		public void TimeToFloorGivesEarliestNonNegativeRoot(float y, float vy, float t)
		{
			// Each expected time is a root of y + vy·t − 2.5·t² = 0. For -1.25 and 5 this is t² −
			// 2t + 0.5 = 0, with roots 0.2929 and 1.7071. For 1.25 and 0 it is t² = 0.5, with
			// roots ±0.7071.
			Assert.Equal(t, Util.TimeToFloor(y, vy), 3);
		}

		[Theory]
		[InlineData(1.25f, 0.2929f)]	// both roots positive: rising, not falling back
		[InlineData(-1.25f, 2.2247f)]	// one root negative
		[InlineData(3f, Util.speedZScaleFactor)]	// never that high: delta < 0
		public void TimeToHeightAfterBounce(float height, float t)
		{
			// Each expected time solves h = 5t − 2.5t². For 1.25 the roots are 0.2929 and 1.7071,
			// and for -1.25 they are -0.2247 and 2.2247. For 3, t² − 2t + 1.2 = 0 has no real
			// root, and speedZScaleFactor comes back instead.
			Assert.Equal(t, Util.TimeToHeight(5f, 2f, height), 3);
		}

		[Theory]
		[InlineData(2f, 1.6f)]	// above the net: falls 0.9 m over the second
		[InlineData(0.5f, 3.1f)]	// below it: rises 0.6 m
		public void MinSpeedToHitNetReachesTheNetHeight(float y, float vy)
		{
			// Both expected speeds reach a height of 1.1 after one second under a 2.5·t² drop: 2 +
			// 1.6 − 2.5 and 0.5 + 3.1 − 2.5.
			Assert.Equal(vy, Util.CalcMinSpeedToHitNet(new Vector3(0, y, -10f), 10f), 3);
		}

		[Fact]
		public void FirstLoadGameSeedsWhatInitGameDataReads()
		{
			var gm = Manager();
			gm.InitGameData();	// unseeded: no fallback for sound, money, difficulty
			Assert.False(gm.SFXIsOn);
			Assert.Equal(0, gm.Money);
			Assert.Equal(0, gm.DifficultyLevel);
			gm.FirstLoadGame();
			gm.InitGameData();
			var seeded = new[] { "SFX", "difficultyLevel", "TieBreak", "proLevel", "Money", "proField", "gamesNumber", "setsNumber" };
			Assert.Equal(new[] { 1, 1, 1, -1, 250000, 0, 4, 3 }, seeded.Select(Game.Pref));
			Assert.True(gm.SFXIsOn && gm.TieBreakIsOn && !gm.LanguageIsChinese);
			Assert.Equal(new[] { 250000, 1, 4, 3 }, new[] { gm.Money, gm.DifficultyLevel, gm.GamesNumber, gm.SetsNumber });
		}
		#endregion

		#region The engine runs the game's classes
		[Theory]
		[InlineData("en", "sprite=Loading\n", "MainMenuScene")]
		[InlineData("zh", "sprite=LoadingC\n", "MainMenuScene_C")]
		public void LoadingSceneSeedsKeysAndOpensMenuAfterFourSeconds(string lang, string sprite, string menu)
		{
			var g = new Game(lang);
			// Before any wait, FirstLoad reads as int.MinValue. At 3.5 seconds the loading scene
			// is still showing but has already written its keys.
			Assert.Equal(int.MinValue, Game.Pref("FirstLoad"));
			string shown = g.Do("wait 3.5", "show").Replace("\r", "");
			Assert.Equal("LoadingScene", Engine.CurrentSceneName);
			Assert.Contains("Canvas/ImageLoading  " + sprite, shown);
			Assert.Equal(new[] { 1, 1, 1, 250000 }, new[] { "FirstLoad", "EffectMusic", "SFX", "Money" }.Select(Game.Pref));
			Assert.Equal(0.5f, PlayerPrefs.GetFloat("bgMusicVolum"));
			// One more second, 4.5 in all, passes the four-second mark and opens the menu for the
			// chosen language.
			g.Do("wait 1");
			Assert.Equal(menu, Engine.CurrentSceneName);
		}

		[Fact]
		public void DontdestroyObjectSurvivesSceneLoadOthersCompareEqualToNull()
		{
			var g = new Game();
			var loading = Object.FindObjectOfType<LoadingScene>();
			var gm = GameManager.Instance;
			Assert.True(loading != null);
			g.Do("wait 5");
			Assert.Equal("MainMenuScene", Engine.CurrentSceneName);
			// The reference to LoadingScene is still held after the scene load, yet it compares
			// equal to null and converts to false. GameManager stays alive as a root object.
			Assert.True(loading == null);
			Assert.False(loading);
			Assert.True(gm != null);
			Assert.Same(gm, GameManager.Instance);
			Assert.Contains(gm.gameObject, Engine.Roots);
			Assert.Same(gm.gameObject, GameObject.Find("GameManager"));
		}

		[Fact]
		public void ServedBallFallsUnderItsGravityAndBounces()
		{
			var g = ToMatch();
			// Tutorial: tap to toss, then a swipe up and left serves.
			g.Do("swipe 640 360 640 360", "wait 2", "swipe 640 200 540 300");
			GameObject ball = null;
			// Steps one fixed frame at a time, at most 50, and stops as soon as the ball object
			// can be found.
			for (int i = 0; i < 50 && ball == null; i++) { Engine.Step(); ball = GameObject.Find("Tennis"); }	// the serve animation's hit event
			Assert.True(ball != null);
			var move = ball.GetComponent<BallMoveController>();
			float y = ball.transform.position.y, vy = move.curVelocity.y;
			Assert.True(vy < 0);
			Engine.Step();
			// One fixed step of 0.02 s takes 5 × 0.02 = 0.1 off the vertical speed.
			Assert.Equal(vy - 5f * 0.02f, move.curVelocity.y, 3);
			Assert.True(ball.transform.position.y < y);
			int frames = 0;
			// Steps until the vertical speed is no longer negative, for at most 200 frames. vy
			// keeps the speed from before that last step.
			do { vy = move.curVelocity.y; Engine.Step(); } while (move.curVelocity.y < 0 && ++frames < 200);
			// An in serve that both sides can reach bounces with its full vertical speed, lifted to 0.1.
			Assert.Equal(0.1f, ball.transform.position.y, 3);
			// The bouncing step first takes 0.1 off vy, and the bounce then flips the sign. A vy
			// of -3 before that step would give 3.1.
			Assert.Equal(-(vy - 0.1f), move.curVelocity.y, 3);
			Engine.Step();
			Assert.True(ball.transform.position.y > 0.1f);
		}

		[Fact]
		public void MessageShownAfterSetSpriteOutFadesAndHides()
		{
			ToMatch();
			var message = MessageController.Instance;
			Assert.False(message.gameObject.activeSelf);
			message.SetSpriteOut();
			message.gameObject.SetActive(true);
			Assert.Same(message.spriteOut, message.imageMessage.sprite);
			// At 0.6 s the image is still fully opaque. By 1.0 s the alpha is partway down while
			// the object is still active, and by 1.3 s the object is hidden.
			Engine.Run(0.6f);
			Assert.Equal(1f, message.imageMessage.color.a);
			Engine.Run(0.4f);
			float a = message.imageMessage.color.a;
			Assert.True(a > 0 && a < 1, "alpha " + a);
			Assert.True(message.gameObject.activeSelf);
			Engine.Run(0.3f);
			Assert.False(message.gameObject.activeSelf);
		}

		[Fact]
		public void SetButtonClickPlaysButtonClipAndCallsHandler()
		{
			var g = new Game();
			g.Do("wait 5");
			var source = GameObject.Find("AudioSourceButton").GetComponent<AudioSource>();
			Assert.Null(source.LastPlayed);
			var rate = GameObject.Find("Canvas/MainUI/ButtonRate");
			// Only output written after this offset is searched, so text printed while the menu
			// started up cannot pass the check.
			var start = g.Output.GetStringBuilder().Length;
			Engine.Click(rate);
			Assert.Contains("[Android] ShowRateApp()", g.Output.ToString().Substring(start));
			Assert.Equal("BackButton", source.LastPlayed.name);
			Assert.True(source.isPlaying);
		}
		#endregion
	}
}
