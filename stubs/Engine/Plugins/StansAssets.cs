// Stand-in for the sharing plugin (SA.Common.Pattern.Singleton, SPShareUtility, SPInstagram): each share is
// recorded; nothing leaves the program.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
				return instance;
			}
		}
	}
}

public static class SPShareUtility
{
	public static readonly List<string> Shared = new List<string>();

	public static void FacebookShare(string status) { Shared.Add("Facebook: " + status); }
	public static void TwitterShare(string status) { Shared.Add("Twitter: " + status); }
	public static void ShareMedia(string caption, string message) { Shared.Add("Media: " + caption + " / " + message); }
	/// <summary>
	/// The texture is ignored, as is the image in SPInstagram.Share; only caption and message are
	/// stored, while the plugin shares the picture.
	/// </summary>
	public static void ShareMedia(string caption, string message, Texture2D texture) { Shared.Add("Media+image: " + caption + " / " + message); }
}

public class SPInstagram : SA.Common.Pattern.Singleton<SPInstagram>
{
	public void Share(Texture2D image, string message)
	{
		SPShareUtility.Shared.Add("Instagram: " + message);
	}
}
