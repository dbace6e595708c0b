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

		// Signing in with Google links the account on the server; a second device that signs in with the same
		// Google account is asked, and taking the server's save takes that account.
		[Fact]
		public void GoogleSignInLinksTheAccountAndASecondDeviceTakesItsSave()
		{
			Fresh();
			Do("run 3", "call PrologueManager Prologue.Skip", "run 3", "call PopupManager PopupManager.Settings",
				"press UI_Camera/SettingPopup(Clone)/Setting_btn_Google", "run 2");
			int linked = Data.pData.GetUUID();
			Assert.Equal("local-player", Data.pData.GetID());
			Assert.NotNull(Find("UI_Camera/SettingPopup(Clone)"));   // LoginApply reloaded the scene with Settings open

			Fresh();
			Do("run 3", "call PrologueManager Prologue.Skip", "run 3", "call PopupManager PopupManager.Settings",
				"press UI_Camera/SettingPopup(Clone)/Setting_btn_Google", "run 2");
			Assert.NotEqual(linked, Data.pData.GetUUID());
			Do("press UI_Camera/LinkAccountPopup(Clone)/LinkAccount_btn_Yes", "run 2");
			Assert.Equal(linked, Data.pData.GetUUID());
		}
	}
}
