using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	// The start end to end: the host's scene table against the server stand-in, run as a child process.
	public class StartTests
	{
		[Fact]
		public async Task FirstRunMakesAnAccountUploadsTheSaveAndReachesMainThroughThePrologue()
		{
			EngineHost.Reset();
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			var server = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "GameServer.dll")}\" {port}")
				{ RedirectStandardOutput = true, UseShellExecute = false });
			try
			{
				Assert.StartsWith("listening", server.StandardOutput.ReadLine());
				string url = $"http://127.0.0.1:{port}/";
				GameHost.Start(Directory.CreateTempSubdirectory("game-start").FullName, url);

				GameHost.Execute("run 3");
				Assert.Equal("Prologue", SceneManager.GetActiveScene().name);
				Assert.Equal("called Prologue.Skip", GameHost.Execute("call PrologueManager Prologue.Skip"));
				GameHost.Execute("run 3");
				Assert.Equal("Main", SceneManager.GetActiveScene().name);
				Assert.Contains("chapterRating0 \"0/", GameHost.Execute("show MainScene"));   // MainScene.ChapterUI ran

				using var http = new HttpClient();
				var form = new FormUrlEncodedContent(new Dictionary<string, string> {
					["index"] = "10", ["data"] = "{\"uuid\":" + Data.pData.GetUUID() + "}" });
				var reply = JsonNode.Parse(await (await http.PostAsync(url + "game/", form)).Content.ReadAsStringAsync());
				Assert.Equal(0, (int)reply["result"]);
				Assert.False(string.IsNullOrEmpty((string)reply["user_data"]));
				Assert.Empty(EngineHost.Errors);
			}
			finally
			{
				server.Kill();
				server.WaitForExit();
			}
		}
	}
}
