// Stand-in for the Facebook SDK for Unity: one stand-in user, whose login, permissions, profile and scores
// are kept here. Nothing goes to a network.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IShareResult : IResult { }
	public interface IAppInviteResult : IResult { }
	public interface IAppRequestResult : IResult { }

	class Result : IGraphResult, ILoginResult, IShareResult, IAppInviteResult, IAppRequestResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public Texture2D Texture { get; set; }

		public IDictionary<string, object> ResultDictionary
		{
			get { return RawResult == null ? null : MiniJSON.Json.Deserialize(RawResult) as Dictionary<string, object>; }
		}

		public static Result Of(object value)
		{
			return new Result { RawResult = JsonSerializer.Serialize(value) };
		}
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken;
		public string TokenString;
		public string UserId;
		public List<string> Permissions;
	}

	public static class FB
	{
		// Who logs in next: tests may name another user, or null for one who closes the dialog.
		public static string StandInUserId = "1001";
		static Dictionary<string, int> scores = new Dictionary<string, int>();

		static FB()
		{
			Engine.OnReset += () =>
			{
				IsInitialized = false;
				StandInUserId = "1001";
				AccessToken.CurrentAccessToken = null;
				scores.Clear();
			};
		}

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		static string NameOf(string id)
		{
			return "Player" + id;
		}

		/// <summary>
		/// onHide is ignored here, while the real SDK calls it when its dialogs hide or show Unity.
		/// </summary>
		public static void Init(InitDelegate onInit, HideUnityDelegate onHide)
		{
			IsInitialized = true;
			onInit();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (StandInUserId == null)
			{
				callback(new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
				return;
			}
			AccessToken.CurrentAccessToken = new AccessToken
			{
				TokenString = "token-" + StandInUserId,
				UserId = StandInUserId,
				Permissions = permissions.ToList()
			};
			Debug.Log("Facebook: logged in as " + StandInUserId);
			callback(Result.Of(new Dictionary<string, object> { { "user_id", StandInUserId }, { "access_token", AccessToken.CurrentAccessToken.TokenString } }));
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			var token = AccessToken.CurrentAccessToken;
			string path = query.Split('?')[0];
			string args = query.Contains("?") ? query.Substring(query.IndexOf('?') + 1) : "";
			Result result;
			if (token == null)
				result = new Result { Error = "An active access token must be used to query information about the current user." };
			else if (path == "/me/permissions")
				result = Result.Of(new { data = token.Permissions.Select(p => new { permission = p, status = "granted" }) });
			else if (path == "/me" && args.Contains("first_name"))
				result = Result.Of(new { first_name = NameOf(token.UserId), id = token.UserId });
			else if (path == "/me/picture")
				result = new Result { RawResult = "{}", Texture = new Texture2D(128, 128) };
			else if (path == "/me/scores" && method == HttpMethod.POST)
			{
				scores[token.UserId] = int.Parse(args.Split('&').First(a => a.StartsWith("score=")).Substring(6));
				result = Result.Of(new { success = true });
			}
			else if (path == "/app/scores")
				result = Result.Of(new
				{
					data = scores.OrderByDescending(s => s.Value).Select(s => new { score = s.Value, user = new { id = s.Key, name = NameOf(s.Key) } })
				});
			else
				result = new Result { Error = "Unknown path components: " + path };
			callback(result);
		}

		/// <summary>
		/// Only link and callback are used. The result always reports a post, whereas the real SDK
		/// opens a dialog the user may cancel.
		/// </summary>
		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			Debug.Log("Facebook: feed share " + link);
			callback(Result.Of(new { postId = StandInUserId + "_1" }));
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Debug.Log("Facebook: app request \"" + message + "\"");
			callback(Result.Of(new { request = "1", to = new string[0] }));
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
			{
				Debug.Log("Facebook: app invite " + appLinkUrl);
				callback(Result.Of(new { didComplete = true }));
			}
		}
	}
}
