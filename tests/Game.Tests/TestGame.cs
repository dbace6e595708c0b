using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// What the test classes share: one server stand-in for the run, a fresh start of the game and the command helper.
	public static class TestGame
	{
		// The server stand-in (GameServer.dll on a free loopback port), started at first use and killed when the tests end;
		// its address is the one it says it listens on.
		static readonly Lazy<string> url = new Lazy<string>(() =>
		{
			var server = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "GameServer.dll")}\" {FreePort()}")
				{ RedirectStandardOutput = true, UseShellExecute = false });
			AppDomain.CurrentDomain.ProcessExit += (_, _) => { server.Kill(); server.WaitForExit(); };
			const string listening = "listening on ";
			string line = server.StandardOutput.ReadLine();
			Assert.StartsWith(listening, line);
			return line.Substring(listening.Length);
		});
		public static string Url => url.Value;

		// A loopback port that nothing listens on.
		public static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		// The game's statics as its types first set them (with a copy of each array's and list's items), taken
		// when the test assembly loads, before any test runs the game.
		static (FieldInfo f, object v, object copy)[] Statics;
		[ModuleInitializer]
		internal static void TakeStatics() => Statics = typeof(Global).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly)
			.Select(f => f.GetValue(null) switch { Array a => (f, a, a.Clone()), IList l => (f, l, new ArrayList(l)), var v => (f, v, (object)null) })
			.ToArray();

		// A new process: the engine, the game's statics (as at load) and the plugin stand-ins' answers start anew.
		public static void Reset()
		{
			EngineHost.Reset();
			foreach (var (f, v, copy) in Statics)
			{
				f.SetValue(null, v);
				if (copy is Array a) Array.Copy(a, (Array)v, a.Length);
				else if (copy is ArrayList l) { ((IList)v).Clear(); foreach (var x in l) ((IList)v).Add(x); }
			}
			StoreStandIn.AnswerPaid = false;
		}

		public static string NewFolder() => Directory.CreateTempSubdirectory("game-tests").FullName;

		// A fresh run on the data folder `folder` (a new one if null), after `prepare` ran on it, against the server
		// at `url` (the stand-in if null): PreLoad's first frame.
		public static string Fresh(string folder = null, Action prepare = null, string url = null)
		{
			Reset();
			EngineHost.PersistentDataPath = folder ??= NewFolder();
			prepare?.Invoke();
			GameHost.Start(folder, url ?? Url);
			return folder;
		}

		// Runs host commands, failing on an error; returns the last one's result.
		public static string Do(params string[] commands)
		{
			string r = null;
			foreach (var c in commands)
			{
				r = GameHost.Execute(c);
				Assert.False(r.StartsWith("error"), r + " in " + Scene + "\n" + string.Join("\n", EngineHost.Errors));
			}
			return r;
		}

		// The server stand-in's answer about the player with this uuid (request 10).
		public static JsonNode UserData(int uuid)
		{
			using var http = new HttpClient();
			var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["index"] = "10", ["data"] = "{\"uuid\":" + uuid + "}" });
			return JsonNode.Parse(http.PostAsync(Url + "game/", form).Result.Content.ReadAsStringAsync().Result);
		}

		public static string Scene => SceneManager.GetActiveScene().name;
		public static GameObject Find(string path) => EngineHost.Find(path);
		public static string Text(string path) => Find(path).GetComponent<UILabel>().text;
		public static string Sprite(string path) => Find(path).GetComponent<UISprite>().spriteName;
		public static string S(int table, int index) => Global.Strings[table][index];
	}
}
