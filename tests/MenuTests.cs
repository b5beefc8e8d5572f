using System.Linq;
using UnityEngine;
using Xunit;

namespace TennisTests
{
	/// <summary>The main menu's screens, each through the start program's scenes as a player drives them.</summary>
	public class MenuTests
	{
		const string W = "wait 1", Pick = "ChoosePlayer/ButtonContinue", Back = "Common/ButtonBack", Slam = "MainUI/ButtonGrandslam", Hard = "ModelSelect/ButtonHard", Go = "Promotion/ButtonContinue", Money = "TopBar/PanelMoney/TextMoney";
		static readonly string[] Controls = { "TextDifficulty", "ToggleTieBreak", "ToggleEffectMusic", "ToggleBgMusic", "SliderBgVolume" };

		// A step without a space is a click under Canvas/; At looks paths up there too.
		static string Run(Game g, params string[] steps) => g.Do(steps.Select(s => s.Contains(' ') || s == "show" ? s : "click Canvas/" + s).ToArray());

		static Game Menu(string lang = "en", string prefs = null, int seed = 1) { var g = new Game(lang, prefs, seed); g.Do("wait 5"); return g; }

		// Quitting saves PlayerPrefs, as Unity does; then a new run on the same file.
		static Game Restart(Game g) { PlayerPrefs.Save(); return Menu("en", g.PrefsPath); }

		/// <summary>What `show` prints after the path: "" for a bare line, null when not shown.</summary>
		static string At(string shown, string path)
		{
			if (!path.Contains(' ')) path = "Canvas/" + path;
			foreach (string line in shown.Split('\n'))
				if (line == path) return "";
				else if (line.StartsWith(path + "  ")) return line.Substring(path.Length + 2);
			return null;
		}

		static string Name(string shown, string path) => At(shown, path)?.Trim('"');
		static string Under(string shown, string path) => string.Join("\n", shown.Split('\n').Where(l => l.StartsWith("Canvas/" + path)));
		static void Shows(string shown, string on, string off) { Assert.NotNull(At(shown, on)); Assert.Null(At(shown, off)); }
		static int Count(string text, string part) => text.Split(part).Length - 1;

		[Fact]
		public void StartUpSeedsDefaultsOnceAndPicksTheLanguage()
		{
			var g = new Game();
			Assert.Equal("sprite=Loading", At(g.Do("wait 0.1", "show"), "ImageLoading"));
			string s = g.Do("wait 5", "show");
			Assert.Contains("scene MainMenuScene\n", s);
			Assert.Equal("playing=BGMusic", At(s, "Main Camera"));
			Assert.Equal("button", At(s, Slam));
			Assert.Equal("250000", Name(s, Money));
			Assert.Equal(new[] { 250000, 1, 1, 4, 3, 1, 1, 1, 1 }, new[] { "Money", "difficultyLevel", "TieBreak", "gamesNumber", "setsNumber", "SFX", "EffectMusic", "BgMusic", "FirstLoad" }.Select(Game.Pref));
			Assert.Equal(0.5f, PlayerPrefs.GetFloat("bgMusicVolum"));

			// A second run keeps what the first saved instead of seeding again.
			PlayerPrefs.SetInt("Money", 1234);
			g = Restart(g);
			Assert.Equal("1234", Name(g.Do("show"), Money));

			g = new Game("zh");
			Assert.Equal("sprite=LoadingC", At(g.Do("wait 0.1", "show"), "ImageLoading"));
			s = Run(g, "wait 5", Slam, W, "show");
			Assert.Contains("scene MainMenuScene_C\n", s);
			Assert.Equal("安娜", Name(s, "ChoosePlayer/PlayerName"));
		}

		[Fact]
		public void PlayerPickerWrapsKeepsIndicesAndSavesTheChoice()
		{
			var g = Menu();
			Run(g, Slam, W);
			string Head(params string[] clicks)
			{
				string s = Run(g, clicks.Select(c => "ChoosePlayer/" + c).Append("show").ToArray());
				Assert.Equal("sprite=" + Name(s, "ChoosePlayer/PlayerName"), At(s, "ChoosePlayer/Head"));
				return Name(s, "ChoosePlayer/PlayerName");
			}
			Assert.Equal("Anna", Head());
			Assert.Equal("Gina", Head("ButtonLeft"));	// 0 wraps to 31
			Assert.Equal("Anna", Head("ButtonRight"));	// 31 wraps to 0
			Assert.Equal("Carlos", Head("ButtonLeft", "ToggleMan", "ButtonRight", "ButtonRight"));
			Assert.Equal("Gina", Head("ToggleWoman"));
			Assert.Equal("Carlos", Head("ToggleMan"));

			string shown = Run(g, Pick, W, "show");
			Shows(shown, Hard, "ChoosePlayer");	// court selection asked for the player
			Assert.Equal(102, Game.Pref("playerID"));
			// Carlos in Man.xml: skin 4, no hat, headband 0, shirt 2, racket 1.
			Assert.Equal(new[] { "skin4", "Hat-1", "toudai0", "N2", "Racket1" }, new[] { "skin", "Hat", "toudai", "N", "Racket" }.Select(k => PlayerPrefs.GetString("key" + k)));
		}

		[Fact]
		public void CourtNeedsMoneyTakesTheFeeOnceAndTheCoinPicksTheServer()
		{
			var g = Menu();
			PlayerPrefs.SetInt("FirstInGame", 1);	// tutorial done: the match opens on its HUD
			string s = Run(g, Slam, W, Pick, W, "ModelSelect/ButtonClay", "ModelSelect/ButtonGrass", W, "show");
			Assert.Equal(2, Count(s, "[Android] ShowRewardedVideo()"));
			Shows(s, "ModelSelect", "Promotion");

			s = Run(g, Hard, W, Go, W, "CoinToss/ButtonToss", "show");
			Assert.Equal("100000", Name(s, Money));
			Assert.Equal(3, Game.Pref("proField"));
			// Back before the coin lands, then toss again: a paid court costs nothing more.
			s = Run(g, Back, W, Go, W, "CoinToss/ButtonToss", "wait 3", "show");
			Assert.Equal("100000", Name(s, Money));
			bool playerServes = GameObject.Find("Canvas/CoinToss/Coin").transform.localPosition.x < 0;
			Assert.Equal(playerServes, GameManager.Instance.CurrentIsPlayerOneServer);

			s = g.Do("wait 2", "show");
			Assert.Contains("scene MiddleScene\n", s);
			Assert.Equal(playerServes, At(s, "GameUI/PanelFraction/PlayerServe") != null);
		}

		[Fact]
		public void BracketDrawsOnceKeepsWinnersAndDrawsAfreshAfterAReset()
		{
			var g = Menu(seed: 2);	// a redraw that keeps the player in the same half
			const string P = "Promotion/";
			string Enter(int level = -1)
			{
				Run(g, "key Escape", W);	// back to court selection, the progress kept
				if (level >= 0) GameManager.Instance.PromotionLevel = level;
				return Run(g, Hard, W, "show");
			}
			string[] Side(string s, string side) => Enumerable.Range(0, 4).SelectMany(i => new[] { "Up", "Bottom" }.Select(slot => Name(s, P + "R16_" + side + i + "/Info/" + slot + "Name"))).ToArray();

			string first = Run(g, Slam, W, Pick, W, Hard, W, "show");
			string[] draw = Side(first, "L").Concat(Side(first, "R")).ToArray();
			Assert.Equal(16, draw.Distinct().Count(n => n != null));
			Assert.Contains("Anna", draw);
			Assert.Equal(16, Enumerable.Range(0, 16).Select(i => Game.Pref("HardPID" + i)).Distinct().Count());
			Assert.Equal(0, Game.Pref("HardproLevel"));
			// The player's match is highlighted on the player's slot and names the opponent.
			int at = System.Array.IndexOf(draw, "Anna");
			string match = P + "R16_" + (at < 8 ? "L" : "R") + at % 8 / 2 + "/Info/";
			Assert.NotNull(At(first, match + (at % 2 == 0 ? "Up" : "Bottom") + "Highlight"));
			Assert.Equal(draw[at ^ 1], GameManager.Instance.CurrentComputerName);
			Assert.NotNull(At(first, P + "Final/QuestionMask2"));
			Assert.NotNull(At(first, "Common/ButtonBack"));
			Assert.Equal(Under(first, P), Under(Enter(), P));

			// Level 3: no way back, the final opponent is the winner of the other half, drawn once.
			void Final(string s, string[] entrants)
			{
				Assert.Null(At(s, "Common/ButtonBack"));
				Assert.Equal("sprite=Anna", At(s, P + "Final/ImagePlayer1"));
				string other = Side(s, "L").Contains("Anna") ? "R" : "L", opponent = At(s, P + "Final/ImagePlayer2").Substring(7);
				Assert.Contains(opponent, new[] { "Up", "Bottom" }.Select(slot => Name(s, P + "SF_" + other + "/Info/" + slot + "Name")));
				Assert.Contains(opponent, entrants);
			}
			string top = Enter(3);
			Final(top, draw);
			Assert.Equal(Under(top, P), Under(Enter(), P));

			// Leaving court selection resets the court; the next entry draws again and its final is its own.
			Run(g, "key Escape", W, "key Escape", W, Slam, W);
			Assert.Equal((-1, -1), (Game.Pref("HardLproWin362880"), Game.Pref("HardRproWin362880")));
			string again = Run(g, Hard, W, "show");
			string[] redraw = Side(again, "L").Concat(Side(again, "R")).ToArray();
			Assert.NotEqual(draw, redraw);
			Final(Enter(3), redraw);
		}

		[Fact]
		public void SaveAndQuitChargesAndContinueResumesTheScore()
		{
			var g = Menu();
			PlayerPrefs.SetInt("FirstInGame", 1);
			Run(g, Slam, W, Pick, W, Hard, W, Go, W, "CoinToss/ButtonToss", "wait 6");
			const string F = "GameUI/PanelFraction/";
			string played = g.Do("swipe 700 100 500 500", "wait 0.5", "swipe 700 100 500 500", "wait 8", "show");
			Assert.NotEqual("\"0\"\"0\"", At(played, F + "TextYouScore") + At(played, F + "TextComputerScore"));

			string menu = Run(g, "GameUI/ButtonPause", "PausePanel/ButtonSaveQuit", "wait 2", "show");
			Assert.Equal("97500", Name(menu, Money));	// 250000 - 150000 fee - 2500
			Assert.Equal(1, Game.Pref("HardalreadySave"));
			// A second court paid in the same visit adds its weight: Hard stays paid.
			Run(g, "send Advertisement UpdateReward 300000", Back, W, "ModelSelect/ButtonClay", W, Go, W, "CoinToss/ButtonToss", "wait 6");
			Assert.Equal(7, Game.Pref("proField"));
			Run(g, "GameUI/ButtonPause", "PausePanel/ButtonSaveQuit", "wait 2");

			// A new run resumes it: the same score and server (in the HUD), serving from the saved side.
			Assert.Equal((0, 1), (Game.Pref("HardplayerSaveServer"), Game.Pref("HardServerIsRight")));	// the player, from the left
			g = Restart(g);
			string resumed = Run(g, Slam, W, Hard, W, Go, "wait 2", "show");
			Assert.DoesNotContain("ShowRewardedVideo", resumed);	// 95000 is below Hard's fee, but it is paid
			Assert.Contains("scene MiddleScene\n", resumed);
			Assert.Equal(Under(played, F), Under(resumed, F));
			Assert.Equal(0, Game.Pref("HardalreadySave"));
			Assert.Equal(-0.96f, GameObject.FindGameObjectWithTag("Player").transform.position.x, 2);

			// Saved again, then the tour is ended: the next entry is a new tour, with the coin toss and its fee.
			Run(g, "GameUI/ButtonPause", "PausePanel/ButtonSaveQuit", "wait 2", Back, W, Back, W, "send Advertisement UpdateReward 200000");
			Assert.Equal(0, Game.Pref("proField"));
			string entered = Run(g, Slam, W, Hard, W, Go, W, "show");
			Assert.Contains("scene MainMenuScene\n", entered);
			Assert.NotNull(At(entered, "CoinToss/ButtonToss"));
		}

		[Fact]
		public void ShopBuysWithEnoughMoneyEquipsAndShowsItOnReopening()
		{
			var g = Menu();
			const string H = "Equip/ListHat/";
			string s = Run(g, "ButtonEquipment", W, "show");
			Shows(s, "Equip/ListRacket/Racket0", "Equip/ListHat/Hat0");
			s = Run(g, "Equip/TabHat", "show");
			Shows(s, "Equip/ListHat/Hat0", "Equip/ListRacket/Racket0");

			s = Run(g, "Equip/ListHat/Hat2/Price/ButtonBuy", "Equip/ListHat/Hat3/Price/ButtonBuy", "Equip/ListHat/Hat2", "show");
			Assert.Equal("100000", Name(s, Money));
			Shows(s, H + "Hat3/Price", H + "Hat2/Price");	// 200000 is more than the player has
			Assert.Equal((1, 0), (Game.Pref("Hat2"), PlayerPrefs.GetInt("Hat3")));
			Assert.Equal("Hat2", PlayerPrefs.GetString("keyHat"));
			Assert.Equal("texture=Hat2", At(s, "Equip/WomanModel/Hat"));

			// A woman's shirt: her own icon and texture; not bought, so only previewed.
			s = Run(g, "Equip/TabShirt", "Equip/ListShirt/N1", "show");
			var shirt = GameObject.Find("Canvas/Equip/ListShirt/N1").GetComponent<EquipmentInfo>();
			Assert.Same(shirt.w_SpriteEquip, shirt.imageEquip.sprite);
			Assert.Equal("texture=WomanShirt1", At(s, "Equip/WomanModel/Shirt"));
			Assert.Equal("", PlayerPrefs.GetString("keyN"));

			s = Run(g = Restart(g), "ButtonEquipment", W, "Equip/TabHat", "show");
			Assert.Equal("on", At(s, H + "Hat2"));
			Assert.Null(At(s, H + "Hat2/Price"));
			Assert.Equal("texture=Hat2", At(s, "Equip/WomanModel/Hat"));

			// A man's model without hair objects still previews a headband, then a hat in its place.
			Run(g, Back, W, Slam, W, "ChoosePlayer/ToggleMan", Pick, W, Back, W, "ButtonEquipment", W);
			var panel = GameObject.Find("Canvas/Equip").GetComponent<EquipPanelControl>();
			panel.manHair1 = panel.manHair2 = null;
			s = Run(g, "Equip/TabHeadBand", "Equip/ListHeadBand/toudai3", "show");
			Assert.Equal("texture=toudai3", At(s, "Equip/ManModel/HeadBand"));
			s = Run(g, "Equip/TabHat", "Equip/ListHat/Hat3", "show");
			Shows(s, "Equip/ManModel/Hat", "Equip/ManModel/HeadBand");
		}

		[Fact]
		public void CoinsComeThroughTheAndroidBridge()
		{
			var g = new Game();
			Assert.Contains("[Android] ShowAdmobBar()", g.Do("wait 5"));
			Assert.Contains("[Android] ShowRewardedVideo()", Run(g, "TopBar/ButtonGetCoin"));
			Assert.Equal("250500", Name(g.Do("send Advertisement UpdateReward 500", "show"), Money));
			string s = g.Do("send Advertisement UpdateReward abc", "show");
			Assert.Contains("[Error] 广告传入信息有误！", s);
			Assert.Equal("250500", Name(s, Money));
			Assert.Equal(250500, Game.Pref("Money"));
			Assert.Contains("[Android] ShowRateApp()", Run(g, "MainUI/ButtonRate"));

			// At most one interstitial per 50 s; the reward above restarted the count.
			int Ad(int wait)
			{
				g.Do("wait " + wait);
				Advertisement.Instance.ShowInterstitialInDuration();
				return Count(g.Output.ToString(), "[Android] ShowInterstitial()");
			}
			Assert.Equal(new[] { 0, 1, 1, 2 }, new[] { 0, 50, 0, 50 }.Select(Ad));
		}

		[Fact]
		public void QuickGameDrawsAnotherOpponentAndTakesTheRoundCount()
		{
			var g = Menu();
			string s = Run(g, "MainUI/ButtonExhibition", W, "ChoosePlayer/ButtonLeft", Pick, W, "show");
			Assert.Equal("sprite=Gina", At(s, "QuickGame/ImagePlayer"));
			Assert.Equal("sprite=" + GameManager.Instance.CurrentComputerName, At(s, "QuickGame/ImageComputer"));
			Assert.False(GameManager.Instance.ShouldShowPlayerID_Quick);
			// Each opening draws anew: all 31 others, never the player (31).
			var panel = GameObject.Find("Canvas/QuickGame");
			var drawn = Enumerable.Range(0, 300).Select(_ => { panel.SetActive(false); panel.SetActive(true); return GameManager.Instance.currentComputerID; }).Distinct();
			Assert.Equal(Enumerable.Range(0, 31), drawn.OrderBy(i => i));

			foreach (var (button, rounds) in new[] { ("ButtonOne", 1), ("ButtonFive", 5), ("ButtonThree", 3) })
			{
				Run(g, "QuickGame/" + button);
				Assert.Equal(rounds, GameManager.Instance.RoundCount);
			}
			Assert.Contains("[Android] HideAdmobBar()", Run(g, "ButtonRace"));
			Assert.Contains("scene MiddleScene\n", g.Do(W, "show"));
		}

		[Fact]
		public void SettingsChangeShowAndLastAndTheQuitDialogClosesOrQuits()
		{
			var g = Menu();
			string s = Run(g, "MainUI/ButtonSetting", W, "show");
			Assert.Equal(new[] { "1", "on", "on", "on", "value=0.5" }, Controls.Select(c => Name(s, "Setting/" + c)));
			Assert.Equal("0", Name(Run(g, "Setting/ButtonDifficultyUp", "Setting/ButtonDifficultyUp", "show"), "Setting/TextDifficulty"));	// 2 wraps to 0
			Assert.Equal("2", Name(Run(g, "Setting/ButtonDifficultyDown", "show"), "Setting/TextDifficulty"));	// 0 wraps to 2
			Assert.Null(At(g.Do("slide Canvas/Setting/SliderBgVolume 0", "show"), "Main Camera"));	// music paused
			Assert.Equal("playing=BGMusic", At(g.Do("slide Canvas/Setting/SliderBgVolume 0.5", "show"), "Main Camera"));
			s = Run(g, "Setting/ToggleTieBreak", "Setting/ToggleEffectMusic", "Setting/ToggleBgMusic", "show");
			Assert.Equal(new[] { "off", "off", "off" }, Controls.Skip(1).Take(3).Select(c => Name(s, "Setting/" + c)));
			Assert.Null(At(s, "Main Camera"));	// music off pauses it at once
			Assert.Equal(new[] { 2, 0, 0, 0 }, new[] { "difficultyLevel", "TieBreak", "EffectMusic", "BgMusic" }.Select(Game.Pref));

			Shows(Run(g, Back, W, "show"), "MainUI", "Setting");
			Assert.NotNull(At(Run(g, "key Escape", "show"), "QuitPanel/ButtonYes"));
			Assert.Null(At(Run(g, "QuitPanel/ButtonNo", "show"), "QuitPanel"));
			Assert.Contains("the application quit", Run(g, "key Escape", "QuitPanel/ButtonYes"));
			Assert.True(g.Runner.Stopped);

			// Next run: music off keeps the menu silent; the panel shows what was saved.
			g = Restart(g);
			s = Run(g, "show", "MainUI/ButtonSetting", W, "show");
			Assert.DoesNotContain("playing=BGMusic", s);
			Assert.Equal(new[] { "2", "off", "off", "off", "value=0.5" }, Controls.Select(c => Name(s, "Setting/" + c)));
			Assert.Equal("playing=BGMusic", At(Run(g, "Setting/ToggleBgMusic", "show"), "Main Camera"));	// and on plays it at once
			Assert.Equal((1, 0.5f), (Game.Pref("BgMusic"), Camera.main.GetComponent<AudioSource>().volume));
		}

		[Fact]
		public void BackReturnsWhereButtonBackClickSaysAndClearsTheTournament()
		{
			var g = Menu();
			Shows(Run(g, Slam, W, "ChoosePlayer/ButtonBack", W, "show"), "MainUI", "ChoosePlayer");
			Shows(Run(g, "MainUI/ButtonTwoPeople", W, "ChoosePlayer/ButtonBack", "show"), "MainUI", "ChoosePlayer");

			string s = Run(g, Slam, W, Pick, W, Hard, W, Go, W, Back, W, "show");
			Shows(s, "Promotion", "CoinToss");
			Shows(Run(g, Back, W, "show"), "ModelSelect", "Promotion");
			Assert.Equal(0, Game.Pref("HardproLevel"));
			Shows(Run(g, Back, W, "show"), "MainUI", "ModelSelect");
			Assert.Equal((-1, -1), (Game.Pref("HardproLevel"), Game.Pref("HardLproWin6")));

			// A bracket left in the saved state is cleared by leaving the exhibition too.
			Run(g, Slam, W, Hard, W);
			g = Restart(g);
			Assert.Equal(0, Game.Pref("HardproLevel"));
			Assert.NotNull(At(Run(g, "MainUI/ButtonExhibition", W, "show"), "QuickGame"));
			Shows(Run(g, Back, W, "show"), "MainUI", "QuickGame");
			Assert.Equal(-1, Game.Pref("HardproLevel"));
		}
	}
}
