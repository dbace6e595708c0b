using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
	// The start end to end: the host's scene table against the server stand-in, run as a child process.
	public class StartTests
	{
		[Fact]
		public void FirstRunMakesAnAccountUploadsTheSaveAndReachesMainThroughThePrologue()
		{
			string folder = Fresh();
			GameHost.Execute("run 3");
			Assert.Equal("Prologue", Scene);
			Assert.Equal("called Prologue.Skip", GameHost.Execute("call PrologueManager Prologue.Skip"));
			GameHost.Execute("run 3");
			Assert.Equal("Main", Scene);
			Assert.Contains("chapterRating0 \"0/", GameHost.Execute("show MainScene"));   // MainScene.ChapterUI ran

			var reply = UserData(Data.pData.GetUUID());
			Assert.Equal(0, (int)reply["result"]);
			Assert.False(string.IsNullOrEmpty((string)reply["user_data"]));
			Assert.Empty(EngineHost.Errors);

			// A second start on the same folder loads the save and goes straight to Main.
			int uuid = Data.pData.GetUUID();
			Fresh(folder);
			Do("run 3");
			Assert.Equal("Main", Scene);
			Assert.Equal(uuid, Data.pData.GetUUID());
		}

		[Fact]
		public void WithTheServerStoppedTheStartShowsTheDisconnectNoticeAndGoesOn()
		{
			Reset();
			GameHost.Start(NewFolder(), $"http://{System.Net.IPAddress.Loopback}:{FreePort()}/");
			Do("run 2");
			Assert.Equal("PreLoad", Scene);
			Assert.Equal(S(0, 25), Text("UI_Camera/NoticePopup(Clone)/txt_Description"));
			Do("press UI_Camera/NoticePopup(Clone)/btn_Yes", "run 2");
			Assert.Equal("Prologue", Scene);
		}

		// The start scene loaded again brings copies of the two music sources: the first ones stay and the copy of the
		// prologue's is gone at its first frame.
		[Fact]
		public void LoadingTheStartSceneAgainKeepsTheFirstMusicSources()
		{
			Fresh();
			Do("run 3", "call PrologueManager Prologue.Skip", "run 3");
			var (main, prologue) = (MainSound.BGM, PrologueSound.BGM);
			UnityEngine.SceneManagement.SceneManager.LoadScene("PreLoad");
			EngineHost.Step();
			EngineHost.Step();
			Assert.Equal("PreLoad", Scene);
			Assert.Single(EngineHost.RootObjects, g => g.name == "PrologueSound");
			Do("run 3");
			Assert.Equal("Main", Scene);
			Assert.True(main != null && prologue != null);
			Assert.Same(main, MainSound.BGM);
			Assert.Same(prologue, PrologueSound.BGM);
		}

		// A failed login request starts the game without network, as when the server does not answer.
		[Fact]
		public void AFailedLoginRequestShowsTheDisconnectNoticeAndGoesOn()
		{
			using var proxy = new Proxy { Fail = "auth 2" };
			Fresh(url: proxy.Url);
			Do("run 2");
			Assert.Equal(S(0, 25), Text("UI_Camera/NoticePopup(Clone)/txt_Description"));
			Do("press UI_Camera/NoticePopup(Clone)/btn_Yes", "run 2");
			Assert.Equal("Prologue", Scene);
		}

		// Signing in with Google links the account on the server and logs in to it; a second device that signs in
		// with the same Google account is asked, and taking the server's save takes that account, unless the server
		// answers the change with an error.
		[Fact]
		public void GoogleSignInLinksTheAccountAndASecondDeviceTakesItsSave()
		{
			using var proxy = new Proxy();
			Fresh(url: proxy.Url);
			Do("run 3", "call PrologueManager Prologue.Skip", "run 3", "call PopupManager PopupManager.Settings");
			proxy.Seen.Clear();
			Do("press UI_Camera/SettingPopup(Clone)/Setting_btn_Google", "run 2");
			int linked = Data.pData.GetUUID();
			Assert.Equal("local-player", Data.pData.GetID());
			Assert.NotNull(Find("UI_Camera/SettingPopup(Clone)"));   // LoginApply reloaded the scene with Settings open
			Assert.Equal(new[] { "auth 4", "auth 3", "auth 2", "game 2" }, proxy.Seen.Take(4));   // logged in to the linked account

			Fresh(url: proxy.Url);
			Do("run 3", "call PrologueManager Prologue.Skip", "run 3", "call PopupManager PopupManager.Settings",
				"press UI_Camera/SettingPopup(Clone)/Setting_btn_Google", "run 2");
			int own = Data.pData.GetUUID();
			Assert.NotEqual(linked, own);
			proxy.Fail = "game 17";
			Do("press UI_Camera/LinkAccountPopup(Clone)/LinkAccount_btn_Yes", "run 2");
			Assert.Equal(own, Data.pData.GetUUID());
			proxy.Fail = null;
			Do("press UI_Camera/SettingPopup(Clone)/Setting_btn_Google", "run 2");
			Do("press UI_Camera/LinkAccountPopup(Clone)/LinkAccount_btn_Yes", "run 2");
			Assert.Equal(linked, Data.pData.GetUUID());
		}

		// Stands between the game and the server stand-in: hands each request on (and the stand-in's game server
		// address as its own), notes each request as "auth N" or "game N", and answers the one named `Fail` with an error
		// status and no text, or game 17 with the error result 2.
		sealed class Proxy : IDisposable
		{
			readonly HttpListener listener = new HttpListener();
			readonly HttpClient http = new HttpClient();
			public readonly string Url = $"http://127.0.0.1:{FreePort()}/";
			public readonly List<string> Seen = new List<string>();
			public string Fail;

			public Proxy()
			{
				listener.Prefixes.Add(Url);
				listener.Start();
				Task.Run(async () => { while (listener.IsListening) Answer(await listener.GetContextAsync()); });
			}

			void Answer(HttpListenerContext ctx)
			{
				string path = ctx.Request.Url.AbsolutePath.TrimStart('/'), body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
				string request = ctx.Request.HttpMethod != "POST" ? "ping" : (path == "" ? "auth " : "game ") + body.Split('&')[0].Substring("index=".Length);
				if (request != "ping") lock (Seen) Seen.Add(request);
				string text = "";
				if (request == Fail && request == "game 17") text = "{\"result\":2}";
				else if (request == Fail) ctx.Response.StatusCode = 500;
				else if (request != "ping")
					text = http.PostAsync(TestGame.Url + path, new StringContent(body, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result
						.Content.ReadAsStringAsync().Result.Replace(TestGame.Url, Url);
				var bytes = System.Text.Encoding.UTF8.GetBytes(text);
				ctx.Response.OutputStream.Write(bytes);
				ctx.Response.Close();
			}

			public void Dispose() => listener.Close();
		}
	}
}
