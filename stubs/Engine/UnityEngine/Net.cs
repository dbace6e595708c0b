// Stand-in for UnityEngine's WWW, WWWForm and JsonUtility: real HTTP through HttpClient (made at once and waited for),
// JSON through System.Text.Json over public fields (as JsonUtility: no properties, null strings written as "").
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
	}

	// A form POST (application/x-www-form-urlencoded).
	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		byte[] data = new byte[0];

		// The request is made at once and waited for, so a run of frames is the same whatever the
		// server's speed (the frame loop counts game time, not the wall clock).
		public WWW(string url, WWWForm form)
		{
			try
			{
				var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form?.fields ?? new List<KeyValuePair<string, string>>()) };
				using var resp = http.Send(request);
				data = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
			catch (Exception e) { data = new byte[0]; error = e.Message; }
		}
		public bool isDone => true;
		// Null when the request succeeded; else what failed (no answer, or the status of an error answer).
		public string error { get; }
		public string text => Encoding.UTF8.GetString(data);
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}

	public static class JsonUtility
	{
		sealed class NullAsEmpty : JsonConverter<string>
		{
			public override bool HandleNull => true;
			public override string Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) => r.TokenType == JsonTokenType.Null ? "" : r.GetString();
			public override void Write(Utf8JsonWriter w, string v, JsonSerializerOptions o) => w.WriteStringValue(v ?? "");
		}
		static JsonSerializerOptions Options()
		{
			var resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(ti =>
			{
				if (ti.Kind != JsonTypeInfoKind.Object) return;
				for (int i = ti.Properties.Count - 1; i >= 0; i--)
					if (!(ti.Properties[i].AttributeProvider is FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute))) ti.Properties.RemoveAt(i);
			});
			var o = new JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = resolver, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			o.Converters.Add(new NullAsEmpty());
			return o;
		}
		static readonly JsonSerializerOptions options = Options();
		public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
	}
}
