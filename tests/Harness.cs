using System.IO;
using TennisStart;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TennisTests
{
	/// <summary>Starts the game as the start program does, on a fresh prefs file, and runs typed commands.</summary>
	public class Game
	{
		public readonly StringWriter Output = new StringWriter();
		public readonly Runner Runner;
		public readonly string PrefsPath;

		// The prefs files of one test run, removed when it ends.
		static readonly string Folder = Directory.CreateTempSubdirectory("tennis-tests").FullName;
		static Game() => System.AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(Folder, true);

		public Game(string lang = "en", string prefsPath = null, int seed = 1, bool load = true)
		{
			PrefsPath = prefsPath ?? Path.Combine(Folder, Path.GetRandomFileName() + ".prefs");
			Engine.PrefsPath = PrefsPath;
			Engine.Language = lang == "zh" ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
			Engine.ShowDebugLog = false;
			Engine.Reset();
			Random.InitState(seed);
			Runner = new Runner(Output);
			Scenes.RegisterAll();
			if (load) Engine.LoadSceneNow("LoadingScene");
		}

		/// <summary>Runs the commands, one a line, and returns what they printed.</summary>
		public string Do(params string[] commands)
		{
			var start = Output.GetStringBuilder().Length;
			foreach (string c in commands) Runner.Execute(c);
			return Output.ToString().Substring(start);
		}

		public static int Pref(string key) => PlayerPrefs.GetInt(key, int.MinValue);
	}
}
