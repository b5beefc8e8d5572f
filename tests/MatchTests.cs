/*
 * Drives whole matches in MiddleScene through a Game harness, using command strings (swipes,
 * touches, clicks, waits, keys) and then reading the scene's UI text, animator states and
 * PlayerPrefs. Menu, Quick and Tour start from the main menu and walk the menus into a match.
 * StepUntil and Play advance frames against a wall-clock budget and then assert, so a stuck
 * condition fails the test instead of hanging. Play loops as a player would: it serves when due
 * and answers each swing, while LoseGame skips rallies by scoring through SceneController
 * directly. Each test builds its own Game, and some build a second one partway through.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TennisTests
{
	/// <summary>The match played by swipes, touches and clicks through the start program's MiddleScene.</summary>
	public class MatchTests
	{
		/// <summary>
		/// Hud and Win are path prefixes joined to child names by T and On; Up, Left and Right are
		/// single swipe commands that Play sends as the return when a swing starts.
		/// </summary>
		const string Hud = "Canvas/GameUI/PanelFraction/", Win = "Canvas/WinPanel/", Up = "swipe 640 300 640 600", Left = "swipe 640 300 280 301", Right = "swipe 640 300 1000 301";
		/// <summary>
		/// Sent only when the player's animator is in "bounce", as ServeTossesThenHitsWithinTheTime
		/// shows: the first swipe leads to serve, then dropout, then bounce.
		/// </summary>
		static readonly string[] Serve = { "swipe 640 200 640 500", "wait 0.5", "swipe 640 200 640 500" };
		static readonly string[] Fault = { "swipe 640 200 640 500", "wait 0.5", "swipe 640 300 900 300" };	// from the right court

		/// <summary>
		/// Marking the tutorial done before the 5 s wait lets the loading scene reach the main menu
		/// with that pref already set. setup runs only after that, so it can change
		/// GameManager.Instance fields before a match is entered.
		/// </summary>
		static Game Menu(int seed, bool tutorialDone = true, Action setup = null)
		{
			var g = new Game(seed: seed);
			if (tutorialDone) PlayerPrefs.SetInt("FirstInGame", 1);
			g.Do("wait 5");
			setup?.Invoke();
			return g;
		}

		// rounds null races without choosing, which plays one round.
		static Game Quick(int seed = 1, string rounds = "ButtonOne", bool tutorialDone = true)
		{
			var g = Menu(seed, tutorialDone);
			g.Do("click Canvas/MainUI/ButtonExhibition", "wait 1", "click Canvas/ChoosePlayer/ButtonContinue", "wait 1",
				rounds == null ? "wait 0" : "click Canvas/QuickGame/" + rounds, "click Canvas/ButtonRace", "wait 4");
			return g;
		}

		// A tournament match on the hard court; one game wins a set and one set the match.
		static Game Tour(int seed = 1)
		{
			// The match settings are changed after the menu is up and before the tournament is
			// entered, so the match that follows uses them.
			var g = Menu(seed, true, () => { var m = GameManager.Instance; m.SetsNumber = 1; m.GamesNumber = 5; m.TieBreakIsOn = false; });
			g.Do("click Canvas/MainUI/ButtonGrandslam", "wait 1", "click Canvas/ChoosePlayer/ButtonContinue", "wait 1",
				"click Canvas/ModelSelect/ButtonHard", "wait 1", "click Canvas/Promotion/ButtonContinue", "wait 1", "click Canvas/CoinToss/ButtonToss", "wait 4");
			// Checks that the coin toss and its 4 s wait really opened the match, so a later
			// failure is not blamed on gameplay.
			Assert.Equal("MiddleScene", Engine.CurrentSceneName);
			return g;
		}

		/// <summary>
		/// Null when the object is not found; GameObject.Find only returns active objects, so a
		/// hidden panel also gives null.
		/// </summary>
		static string T(string path) => GameObject.Find(path)?.GetComponent<Text>().text;
		/// <summary>
		/// True only while the object exists and is active, which is how the tests check that
		/// panels and buttons are shown.
		/// </summary>
		static bool On(string path) => GameObject.Find(path) != null;
		static string Anim(string tag) => GameObject.FindGameObjectWithTag(tag)?.GetComponent<Animator>().CurrentStateName;
		/// <summary>
		/// Player's score first, e.g. "0-15" after the computer wins the first point.
		/// </summary>
		static string Score() => T(Hud + "TextYouScore") + "-" + T(Hud + "TextComputerScore");
		/// <summary>
		/// Name of the referee message sprite, e.g. "Foul" or "Out", or null while no message is
		/// shown.
		/// </summary>
		static string Message() => GameObject.Find("Canvas/Message")?.GetComponent<Image>().sprite.name;

		static void StepUntil(Func<bool> done, float seconds = 10)
		{
			// The limit is real time, not game time, so a paused timeScale still runs out. The
			// final assert turns a timeout into a failure.
			for (float end = Time.realtimeSinceStartup + seconds; !done() && Time.realtimeSinceStartup < end;) Engine.Step();
			Assert.True(done());
		}

		// Plays as a player would: serves when due, and swipes `ret` as each swing starts, until done.
		static void Play(Game g, Func<bool> done, string ret = Up, float seconds = 60)
		{
			// swung stops the same swing from being answered more than once. Take three frames of
			// "foretwohand": the first sends ret and sets swung; the next two only step; the first
			// frame out of the swing clears swung through swung &= swing.
			bool swung = false;
			for (float end = Time.realtimeSinceStartup + seconds; !done() && Time.realtimeSinceStartup < end;)
			{
				var sc = SceneController.Instance;
				string a = Anim("Player");
				bool swing = a == "foretwohand" || a == "backhandhitleft";
				// A serve is sent only when it is the human player's turn, the animator waits in
				// "bounce" and the game state is IsGaming; in any other state the loop just steps
				// or answers a swing.
				if (sc.servePlayer == PlayerTag.People && a == "bounce" && sc.CurrentGameState == GameState.IsGaming) g.Do(Serve);
				else if (swing && !swung) { g.Do(ret); swung = true; }
				else { swung &= swing; Engine.Step(); }
			}
			Assert.True(done());
		}

		// Ends the game at once through SceneController's own scoring, then waits for the result panel.
		static void LoseGame(Game g, int points = 4)
		{
			// From 0-0, four points are 15, 30, 40 and the game. Fewer are passed when the
			// computer already has points, e.g. 3 after it has 15.
			for (int i = 0; i < points; i++) SceneController.Instance.HitScore(PlayerTag.Computer);
			// 3.5 s gives the result panel time to appear before the caller clicks on it.
			g.Do("wait 3.5");
		}

		[Fact]
		public void TutorialRunsOnTheFirstMatchOnly()
		{
			var g = Quick(tutorialDone: false);
			foreach (var (tip, text, swipe) in new[] { (1, "Tap the screen", "swipe 640 300 640 300"), (2, "Swipe up and left", "swipe 640 300 380 450"),
				(3, "Swipe up and right", "swipe 640 300 900 450"), (4, "Swipe up to hit", Up) })
			{
				// T returns null while the tip is hidden and "" before its text is filled, so the
				// loop waits for real text before checking it.
				StepUntil(() => T($"Canvas/TutorialUI/Tip{tip}/TextTip") is string s && s != "");
				Assert.StartsWith(text, T($"Canvas/TutorialUI/Tip{tip}/TextTip"));
				// FirstInGame must stay unset until the last tip is done; it is only checked as 1
				// after the fourth swipe.
				Assert.NotEqual(1, Game.Pref("FirstInGame"));
				g.Do(swipe);
			}
			g.Do("wait 1");
			Assert.Equal(1, Game.Pref("FirstInGame"));
			Assert.False(On("Canvas/TutorialUI"));
			Assert.Equal("0-0", Score());
			Assert.DoesNotContain("[Exception]", g.Output.ToString());
			// A second match after quitting must start straight on the HUD, with no tutorial.
			g.Do("click Canvas/GameUI/ButtonPause", "click Canvas/PausePanel/ButtonQuit", "wait 2", "click Canvas/ButtonRace", "wait 4");
			Assert.Equal("MiddleScene", Engine.CurrentSceneName);
			Assert.DoesNotContain("TutorialUI", g.Do("show"));
			Assert.Equal("YOU", T(Hud + "TextPlayerName"));
		}

		[Fact]
		public void ServeTossesThenHitsWithinTheTime()
		{
			var g = Quick();
			Assert.Equal(GameManager.Instance.CurrentComputerName.ToUpper(), T(Hud + "TextComputerName"));
			// Timings traced: "serve" 0.1 s after the swipe, "dropout" 1.6 s later, and "bounce" 1
			// s after that. Only then does Serve hit the ball.
			g.Do("swipe 640 200 640 500", "wait 0.1");
			Assert.Equal("serve", Anim("Player"));
			g.Do("wait 1.6");
			Assert.Equal("dropout", Anim("Player"));
			g.Do("wait 1");
			Assert.Equal("bounce", Anim("Player"));
			g.Do(Serve);
			g.Do("wait 0.3");
			// The speed must be shown with one decimal and lie between 100.0 and 199.9 km/h.
			Assert.Matches(@"^1\d\d\.\dkm/h$", T("Canvas/GameUI/SpeedPanel/TextSpeed"));
			Assert.True(On("Tennis"));
		}

		[Fact]
		public void FaultThenDoubleFaultGivesThePointToTheReceiver()
		{
			var g = Quick();
			g.Do(Fault);
			// A first fault shows the Foul message and plays the referee's fault sound, but the
			// score stays at 0-0.
			StepUntil(() => Message() == "Foul");
			string shown = g.Do("show");
			Assert.Contains("AudioSourceReferee  playing=fault", shown);
			Assert.Equal("0-0", Score());
			g.Do("wait 1.5");
			g.Do(Fault);
			// The second fault in a row gives the receiving computer 15 and plays the DF sound.
			StepUntil(() => Score() == "0-15");
			shown = g.Do("show");
			Assert.Contains("AudioSourceReferee  playing=DF", shown);
			Assert.Equal("0 — 15", T("Canvas/GameUI/MessagePanel/TextMessageScore"));
		}

		[Fact]
		public void RallyReturnsBySwipeAndANetOrOutBallGivesThePoint()
		{
			var g = Quick(2);
			var ball = MenuController.Instance.tennisBall.GetComponent<BallMoveController>();
			g.Do(Serve);
			// The z sign of the ball's velocity tells its direction; after the swing starts, the
			// player's swipe must flip it within half a second.
			StepUntil(() => Anim("Player") == "foretwohand" || Anim("Player") == "backhandhitleft");
			Assert.True(ball.curVelocity.z < 0);
			g.Do(Up);
			StepUntil(() => ball.curVelocity.z > 0, 0.5f);
			// This seed's next return nets: the computer scores 1.5 s later.
			Play(g, () => On("Tennis") && ball.curVelocity.x == 0 && Math.Abs(ball.transform.position.z) < 0.5f);
			Assert.Contains("AudioSourceAudience  playing=TennisCrapNet", g.Do("show"));
			// The score must still be 0-0 at 1.4 s and change by 1.6 s, which pins the delay
			// between the net and the point.
			g.Do("wait 1.4");
			Assert.Equal("0-0", Score());
			g.Do("wait 0.2");
			Assert.Equal("0-15", Score());
			// In this one the computer's return nets and drops beside the court: judged out, the point is the player's.
			g = Quick(26);
			Play(g, () => Message() == "Out", Left);
			Assert.Contains("AudioSourceReferee  playing=out2", g.Do("show"));
			Assert.Equal("15-0", Score());
		}

		[Fact]
		public void QuickGameWonCountsUpShowsWinAndPays()
		{
			var g = Quick(6);
			// After each point the message panel shows the player's score against 0, e.g. "30 —
			// 0".
			foreach (string s in new[] { "15", "30", "40" })
			{
				Play(g, () => T(Hud + "TextYouScore") == s, Left);
				Assert.Equal(s + " — 0", T("Canvas/GameUI/MessagePanel/TextMessageScore"));
			}
			Play(g, () => On(Win + "textTittle"), Left);
			Assert.Equal("WIN", T(Win + "textTittle"));
			Assert.Equal("+ 2500", T(Win + "textPrize"));
			Assert.Equal("4", T(Win + "p_TotalPointsWin"));
			Assert.Equal("0", T(Win + "c_TotalPointsWin"));
			Assert.True(On(Win + "buttonRematch") && !On(Win + "buttonContinue") && !On(Win + "buttonWithdraw"));
			// Money is read while the win panel is up; it must be 2500 higher once the main menu
			// is reached.
			int money = Game.Pref("Money");
			g.Do("wait 1", "click Canvas/WinPanel/buttonMain", "wait 1");
			Assert.Equal("MainMenuScene", Engine.CurrentSceneName);
			Assert.Equal(money + 2500, Game.Pref("Money"));
		}

		[Fact]
		public void QuickGameLostShowsFailedAndRematchStartsAgain()
		{
			// null rounds leaves the exhibition at one round, so the first game lost ends the
			// match with FAILED at 0-40.
			var g = Quick(2, null);
			Play(g, () => On(Win + "textTittle"));
			Assert.Equal("FAILED", T(Win + "textTittle"));
			Assert.Equal("+ 0", T(Win + "textPrize"));
			Assert.Equal("0-40", Score());
			Assert.True(On(Win + "buttonMain") && On(Win + "buttonRematch") && !On(Win + "buttonContinue"));
			// Rematch must hide the panel and reset the score to 0-0; the new match then runs
			// until the computer has 15, and three more points end it.
			g.Do("wait 1", "click Canvas/WinPanel/buttonRematch", "wait 1");
			Assert.False(On("Canvas/WinPanel"));
			Assert.Equal("0-0", Score());
			StepUntil(() => Anim("Player") == "bounce");
			Play(g, () => T(Hud + "TextComputerScore") == "15");
			LoseGame(g, 3);
			g.Do("click Canvas/WinPanel/buttonMain", "wait 2");
			Assert.True(On("Canvas/QuickGame"));
		}

		[Fact]
		public void WithdrawLeavesAQuickGameAndAsksFirstInATournament()
		{
			// With three rounds, losing the first game shows Continue and Withdraw but no title.
			// In an exhibition, Withdraw goes straight to the main menu.
			var g = Quick(1, "ButtonThree");
			LoseGame(g);
			Assert.True(On(Win + "buttonContinue") && On(Win + "buttonWithdraw") && !On(Win + "textTittle"));
			g.Do("click Canvas/WinPanel/buttonWithdraw", "wait 1");
			Assert.Equal("MainMenuScene", Engine.CurrentSceneName);
			g = Tour();
			LoseGame(g);
			// In a tournament, Withdraw first opens WithdrawPanel, and the prize panel appears
			// only after Yes.
			g.Do("click Canvas/WinPanel/buttonWithdraw");
			Assert.True(On("Canvas/WithdrawPanel") && !On("Canvas/WinPanel") && !On("Canvas/PrizePanel"));
			g.Do("click Canvas/WithdrawPanel/buttonYes");
			Assert.True(On("Canvas/PrizePanel") && !On("Canvas/WithdrawPanel"));
		}

		[Fact]
		public void PauseStopsTimeShowsStatisticsAndQuits()
		{
			var g = Quick();
			Transform ball = MenuController.Instance.tennisBall;
			g.Do(Serve);
			// Pausing 0.3 s after the serve catches the ball in flight, so a frozen position can
			// be compared after a second.
			g.Do("wait 0.3", "click Canvas/GameUI/ButtonPause");
			Vector3 at = ball.position;
			g.Do("wait 1");
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(at, ball.position);
			Assert.Equal("100%", T("Canvas/PausePanel/p_FirstServes"));
			Assert.Equal(T("Canvas/GameUI/SpeedPanel/TextSpeed"), T("Canvas/PausePanel/p_FastestServe"));
			g.Do("click Canvas/PausePanel/ButtonResume", "wait 1");
			Assert.Equal(1, Time.timeScale);
			Assert.False(On("Canvas/PausePanel"));
			Assert.NotEqual(at, ball.position);
			// Escape toggles the pause panel and timeScale between 0 and 1 on each press.
			g.Do("key Escape", "wait 1");
			Assert.Equal(0, Time.timeScale);
			Assert.True(On("Canvas/PausePanel"));
			g.Do("key Escape", "wait 1");
			Assert.Equal(1, Time.timeScale);
			g.Do("key Escape", "click Canvas/PausePanel/ButtonQuit", "wait 1");
			Assert.Equal("MainMenuScene", Engine.CurrentSceneName);
			// A tournament's Quit shows the prize panel, and Escape no longer pauses over it.
			g = Tour();
			g.Do("key Escape", "click Canvas/PausePanel/ButtonQuit", "key Escape", "wait 1");
			Assert.True(On("Canvas/PrizePanel") && !On("Canvas/PausePanel"));
			Assert.Equal("MiddleScene", Engine.CurrentSceneName);
		}

		[Fact]
		public void TournamentWonMatchRaisesTheLevelAndReturnsToTheBracket()
		{
			var g = Tour();
			// The level read before the match must be exactly one higher after Continue on the win
			// panel.
			int level = GameManager.Instance.PromotionLevel;
			Play(g, () => On(Win + "textTittle"), Right);
			Assert.Equal("WIN", T(Win + "textTittle"));
			g.Do("wait 1", "click Canvas/WinPanel/buttonContinue", "wait 2");
			Assert.Equal("MainMenuScene", Engine.CurrentSceneName);
			Assert.True(On("Canvas/Promotion/ButtonContinue"));
			Assert.Equal(level + 1, GameManager.Instance.PromotionLevel);
		}

		[Fact]
		public void TournamentLostMatchShowsThePrizeForTheLevelReached()
		{
			// This seed loses the first tournament match at level 0, the Eighth-Finals, worth
			// 37,000. The prize is added to Money and HardproLevel is reset to -1.
			var g = Tour(5);
			int money = Game.Pref("Money");
			Assert.Equal(0, Game.Pref("HardproLevel"));
			Play(g, () => On(Win + "textTittle"));
			Assert.Equal("FAILED", T(Win + "textTittle"));
			g.Do("wait 1", "click Canvas/WinPanel/buttonContinue");
			Assert.True(On("Canvas/PrizePanel") && !On("Canvas/WinPanel"));
			Assert.Equal("Rank Eighth-Finals", T("Canvas/PrizePanel/textRanking"));
			Assert.Equal("37,000", T("Canvas/PrizePanel/textPrize"));
			Assert.Equal(money + 37000, Game.Pref("Money"));
			Assert.Equal(-1, Game.Pref("HardproLevel"));
			g.Do("click Canvas/PrizePanel/buttonBackToMain", "wait 2");
			Assert.True(On("Canvas/MainUI"));
		}

		[Fact]
		public void TwoPlayersTouchTheirHalvesAndTurnTheCameras()
		{
			// Setting PromotionLevel to 2 before the two-player match lets the test check, after
			// quitting, that HardproLevel is -1.
			var g = Menu(1, false, () => GameManager.Instance.PromotionLevel = 2);
			g.Do("click Canvas/MainUI/ButtonTwoPeople", "wait 1", "click Canvas/ChoosePlayer/ButtonContinue", "wait 4");
			Assert.Equal("YOU", T(Hud + "Fraction1/TextPlayerName"));
			Assert.Equal("YOU", T(Hud + "Fraction2/TextComputerName"));
			var ball = MenuController.Instance.tennisBall.GetComponent<BallMoveController>();
			// An unreturned serve is an ace for player one (right half).
			g.Do("touch 900 200 900 500", "wait 0.5", "touch 900 200 900 500");
			StepUntil(() => On("Canvas/GameUI/AceDisplay"));
			Assert.Equal("0 — 15", T("Canvas/GameUI/MessagePanel/TextMessageScore"));	// player two's score first
			Assert.Equal("15", T(Hud + "Fraction1/TextYouScore"));
			// Player two (left half) returns the next serve; player one misses it. The camera is back at its start after the point.
			Transform cam = CameraController.Instance.transform;
			g.Do("wait 3", "touch 900 200 900 500", "wait 0.5", "touch 900 200 900 500", "wait 0.6", "touch 300 200 300 500");
			StepUntil(() => ball.curVelocity.z < 0, 1);
			// The camera is pushed up by one unit on purpose; after the point it must be back
			// exactly at startPosition.
			cam.position += Vector3.up;
			StepUntil(() => T(Hud + "Fraction2/TextComputerScore") == "15");
			Assert.Equal(CameraController.Instance.startPosition, cam.position);
			var cameras = CameraManager.Instance;
			// Each click of the camera button moves to the next state in this order.
			foreach (var next in new[] { CameraState.Crisscross, CameraState.SameSide, CameraState.FaceToFace })
			{
				g.Do("click Canvas/GameUI/ButtonCameraRotate");
				Assert.Equal(next, cameras.state);
			}
			// Player one takes the game; player two serves next and, the serve in, is back at the far centre within a second.
			for (int i = 0; i < 3; i++) SceneController.Instance.HitScore(PlayerTag.People);
			g.Do("wait 3.5", "click Canvas/WinPanel/buttonContinue", "wait 1", "touch 300 200 300 500", "wait 0.5", "touch 300 200 300 500");
			StepUntil(() => ball.curVelocity.z < 0, 1);
			g.Do("wait 1.2");
			// The serving player two must be back at (0, 0, 12) 1.2 s after the serve goes in.
			Assert.Equal(new Vector3(0, 0, 12), GameObject.FindGameObjectWithTag("Player2").transform.position);
			g.Do("key Escape", "click Canvas/PausePanel/ButtonQuit", "wait 1");
			Assert.Equal("MainMenuScene", Engine.CurrentSceneName);
			Assert.Equal(-1, Game.Pref("HardproLevel"));
		}
	}
}
