// Stand-in for the Google Play Games plugin: sign-in always succeeds and signs in one fixed local player,
// whose id and name live only here. Nothing is shown.
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public const string LocalPlayerId = "local-player";
		public const string LocalPlayerName = "Local Player";

		static PlayGamesPlatform instance;
		bool authenticated;

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		// Makes this platform the one behind UnityEngine.Social.Active.
		public static PlayGamesPlatform Activate()
		{
			UnityEngine.Social.Active = Instance;
			return Instance;
		}

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			if (callback != null)
				callback(true);
		}

		public bool IsAuthenticated() { return authenticated; }

		public string GetUserId() { return authenticated ? LocalPlayerId : ""; }

		public string GetUserDisplayName() { return authenticated ? LocalPlayerName : ""; }

		public void ShowAchievementsUI() { }
	}
}
