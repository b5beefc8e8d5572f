// dotnet run --project start -- [--lang en|zh] [--prefs FILE] [--seed N] [--quiet] [SCRIPT]
// Does Unity's part for the game: builds the scenes, loads LoadingScene, runs the frame loop on typed commands.
using System;
using System.IO;
using UnityEngine;

namespace TennisStart
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string script = null;
			int? seed = null;
			for (int i = 0; i < args.Length; i++)
				switch (args[i])
				{
					case "--lang": Engine.Language = args[++i] == "zh" ? SystemLanguage.ChineseSimplified : SystemLanguage.English; break;
					case "--prefs": Engine.PrefsPath = args[++i]; break;
					case "--seed": seed = int.Parse(args[++i]); break;
					case "--quiet": Engine.ShowDebugLog = false; break;
					default: script = args[i]; break;
				}
			if (script != null && !File.Exists(script))
			{
				Console.Error.WriteLine("no such script: " + script);
				return 1;
			}
			Engine.Reset();
			if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
			var runner = new Runner(Console.Out);
			Scenes.RegisterAll();
			Engine.LoadSceneNow("LoadingScene");
			using (TextReader input = script == null ? Console.In : new StreamReader(script))
				for (string line; !runner.Stopped && (line = input.ReadLine()) != null;)
					runner.Execute(line);
			return 0;
		}
	}
}
