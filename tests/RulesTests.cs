/*
 * Drives a tournament match scene through its menus, then feeds scoring events straight into
 * SceneController and checks the scoreboard texts, the referee's last clip, the result panel and
 * the break-point counters. Each test calls Tour first, which builds the match, makes the player
 * serve first, sets the starting game count and stores the controller in s for Points and Game.
 * Points awards one point per character and lets 2.5 simulated seconds pass so each point settles
 * before the next. Game builds on Points to award four straight points.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TennisTests
{
	/// <summary>Scoring rules driven through SceneController's public calls in a tournament match.</summary>
	public class RulesTests
	{
		Game g;
		SceneController s;
		const PlayerTag P = PlayerTag.People, C = PlayerTag.Computer;

		// A tournament match on the hard court, tutorial done, the player serving first; games start from GamesNumber.
		void Tour(int games = 4)
		{
			g = new Game();
			PlayerPrefs.SetInt("FirstInGame", 1);
			g.Do("wait 5", "click Canvas/MainUI/ButtonGrandslam", "wait 1", "click Canvas/ChoosePlayer/ButtonContinue", "wait 1",
				"click Canvas/ModelSelect/ButtonHard", "wait 1", "click Canvas/Promotion/ButtonContinue", "wait 1", "click Canvas/CoinToss/ButtonToss", "wait 1");
			// Set after the coin toss. The tests then find the player serving, and with the
			// default of 4 the games read 4-4.
			GameManager.Instance.CurrentIsPlayerOneServer = true;
			GameManager.Instance.GamesNumber = games;
			g.Do("wait 4");
			s = SceneController.Instance;
			Assert.Equal(GameState.IsGaming, s.CurrentGameState);
		}

		// A point as a rally ends it: on the computer's serve the ball goes up first and is stopped as a border stops it.
		// '2' is player two's point in a two-player match, where nothing serves by itself.
		void Points(string who)
		{
			foreach (char c in who)
			{
				if (s.servePlayer == C && GameManager.Instance.CurrentPlayerMode != PlayerMode.TwoPlayer)
				{
					// Waits at most 400 engine steps for the ball. If none appears, GetComponent
					// is called on null and the test fails with an exception.
					for (int i = 0; i < 400 && GameObject.Find("Tennis") == null; i++) Engine.Step();
					GameObject.Find("Tennis").GetComponent<BallMoveController>().ResetAll();
				}
				// 'P' maps to the player, '2' to player two, and any other character to the
				// computer.
				s.HitScore(c == 'P' ? P : c == '2' ? PlayerTag.People2 : C);
				Engine.Run(2.5f);
			}
		}

		// A game to one side; its result panel shows, and Continue starts the next game.
		void Game(char w, bool next = true)
		{
			// From 0-0, four straight points go 15, 30, 40, game, so this wins a game only when
			// called at its start.
			Points(new string(w, 4));
			g.Do("wait 1");
			Assert.NotNull(GameObject.Find("Canvas/WinPanel"));
			if (next) g.Do("click Canvas/WinPanel/buttonContinue", "wait 1");
		}

		/// <summary>
		/// Returns null when the object is missing, which is how the absent match-info line is
		/// checked.
		/// </summary>
		static string T(string path) => GameObject.Find("Canvas/" + path)?.GetComponent<Text>().text;
		static string Score => T("GameUI/PanelFraction/TextYouScore") + "-" + T("GameUI/PanelFraction/TextComputerScore");
		static string Games => T("GameUI/PanelFraction/TextYouWinCount") + "-" + T("GameUI/PanelFraction/TextComputerWinCount");
		static string Message => MenuController.Instance.textMessageScore.text;
		static AudioSource Referee => GameObject.Find("AudioSourceReferee").GetComponent<AudioSource>();
		/// <summary>
		/// Null if no clip has played since LastPlayed was last cleared.
		/// </summary>
		static string Call => Referee.LastPlayed?.name;

		[Fact]
		public void GameGoesThroughDeuceAndAdvantageToTwoClear()
		{
			Tour();
			Points("PC");
			Assert.Equal(("15-15", "15 — 15", "all", null), (Score, Message, Call, T("GameUI/TextMatchInfo")));
			Points("PCC");
			Assert.Equal(("30-40", "30 — 40"), (Score, Message));
			Points("P");
			Assert.Equal(("40-40", "40 — 40", "deuce", "Deuce"), (Score, Message, Call, T("GameUI/TextMatchInfo")));
			Points("C");
			// With the player serving, the computer's advantage is called "receiver".
			Assert.Equal(("40-AD", "40 — AD", "receiver", null), (Score, Message, Call, T("GameUI/TextMatchInfo")));
			Points("P");
			Assert.Equal(("40-40", "deuce", "Deuce"), (Score, Call, T("GameUI/TextMatchInfo")));
			Points("P");
			Assert.Equal(("AD-40", "AD — 40", "server"), (Score, Message, Call));
			Points("P");
			g.Do("wait 1");
			// These counts hold games in the current set: 4-4 plus this game gives 5-4.
			Assert.Equal((5, 4, GameState.GameOver), (s.playerWinSetCount, s.computerWinSetCount, s.CurrentGameState));
			// The receiver's two break points (30-40, its advantage) were saved.
			Assert.Equal(("5", "4", "0/2"), (T("WinPanel/WP_Title/WP_Text1"), T("WinPanel/wc_Title/wc_Text1"), T("WinPanel/c_BreakPointsConver")));
		}

		[Fact]
		public void SetIsWonAtSixWithTwoClearOrSevenFive()
		{
			Tour();
			Assert.Equal("4-4", Games);
			Game('P');
			Assert.Equal(("5-4", C), (Games, s.servePlayer));
			Game('P', false);
			Assert.Equal(("1", "6", "4"), (T("WinPanel/p_WinCount"), T("WinPanel/WP_Title/WP_Text1"), T("WinPanel/wc_Title/wc_Text1")));
			g.Do("click Canvas/WinPanel/buttonContinue", "wait 1");
			// The second set starts again from GamesNumber, at 4-4.
			Assert.Equal(("4-4", "1", "Set 2"), (Games, T("GameUI/PanelFraction/TextYouGameCount"), T("GameUI/SetPanel/TextSet")));
			Game('P');
			Game('C');
			Game('C');
			// At 5-6 the leader is not two clear, so the set goes on, and computerWinGameCount,
			// which counts sets, stays 0.
			Assert.Equal(("5-6", 0), (Games, s.computerWinGameCount));
			Game('C', false);
			Assert.Equal((1, 1, "5", "7"), (s.playerWinGameCount, s.computerWinGameCount, T("WinPanel/WP_Title/WP_Text2"), T("WinPanel/wc_Title/wc_Text2")));
		}

		[Fact]
		public void TieBreakAtSixAllIsCountedInPointsWithServeRotationAndNoCalls()
		{
			Tour(5);
			Game('P');
			Game('C', false);
			// At 6-6 no set is won and the tie-break flag is on.
			Assert.Equal((0, 0, true), (s.playerWinGameCount, s.computerWinGameCount, AudioManager.Instance.PeriodIsTB));
			g.Do("click Canvas/WinPanel/buttonContinue", "wait 1");
			Assert.NotNull(GameObject.Find("Canvas/GameUI/ImageTieBreak"));
			// Cleared so that any call made during the tie-break would show in Call.
			Referee.LastPlayed = null;
			string servers = "";
			foreach (char c in "PCCPPCCPPCCP")
			{
				servers += (s.servePlayer == P ? "P" : "C") + (s.isRightServer ? "R " : "L ");
				Points(c.ToString());
			}
			// The first server takes one point from the right, then the serve changes every two
			// points, and each point swaps sides.
			Assert.Equal("PR CL CR PL PR CL CR PL PR CL CR PL ", servers);
			Assert.Equal(("6-6", "6 — 6", null), (Score, Message, Call));
			Points("P");
			// Tie-break points show in the score while the game count stays at 6.
			Assert.Equal(("7-6", 6), (Score, s.playerWinSetCount));
			// From 7-7 the tie-break ends at 9-7, two clear, and the set is recorded as 7-6.
			Points("CPP");
			g.Do("wait 1");
			Assert.Equal((1, false, "7", "6"), (s.playerWinGameCount, AudioManager.Instance.PeriodIsTB, T("WinPanel/WP_Title/WP_Text1"), T("WinPanel/wc_Title/wc_Text1")));
			Assert.Null(Call);
		}

		[Fact]
		public void SecondFaultIsADoubleFaultAndGivesThePointToTheReceiver()
		{
			Tour();
			s.ServerPlayerFouled();
			Assert.Equal(("fault", 1), (Call, s.serverFouledCount));
			Engine.Run(2.5f);
			s.ServerPlayerFouled();
			Assert.Equal("DF", Call);
			Engine.Run(2.5f);
			// The double fault gives the receiver 15 and the serve stays with the player.
			Assert.Equal(("0-15", "0 — 15", 2, P), (Score, Message, s.serverFouledCount, s.servePlayer));
			s.ServerPlayerFouled();
			// After a double fault, the next fault is a first fault again and leaves the score
			// alone.
			Assert.Equal(("fault", "0-15"), (Call, Score));
		}

		[Fact]
		public void BreakPointsAreRecordedAndConverted()
		{
			Tour();
			Points("CCC");
			// One break point is counted at each point where the receiver is one point from the
			// game. 0-40 gives 1 and 15-40 a second, and the computer's game converts one, so its
			// panel reads 1/2.
			Assert.Equal(1, MenuController.Instance.computerBreakPoint);
			Points("PC");
			g.Do("wait 1");
			Assert.Equal(("1/2", "0/0"), (T("WinPanel/c_BreakPointsConver"), T("WinPanel/p_BreakPointsConver")));
			g.Do("click Canvas/WinPanel/buttonContinue", "wait 1");
			Assert.Equal(C, s.servePlayer);
			Game('P', false);
			// Receiving now, the player wins from 40-0 on its first break point, giving 1/1.
			Assert.Equal(("1/1", "1/2"), (T("WinPanel/p_BreakPointsConver"), T("WinPanel/c_BreakPointsConver")));

			// Two players: on player two's serve, its own points give player one no break point; player one's advantage does.
			g = new Game();
			g.Do("wait 5", "click Canvas/MainUI/ButtonTwoPeople", "wait 1", "click Canvas/ChoosePlayer/ButtonContinue", "wait 4");
			s = SceneController.Instance;
			Game('P');
			Assert.Equal(C, s.servePlayer);
			// Player two, serving, leads 0-40, which gives player one nothing.
			Points("222");
			Assert.Equal(0, MenuController.Instance.playerBreakPoint);
			// The score goes 15-40, 30-40 and deuce, then player one's advantage counts as its one
			// break point.
			Points("PPPP");
			Assert.Equal(1, MenuController.Instance.playerBreakPoint);
		}
	}
}
