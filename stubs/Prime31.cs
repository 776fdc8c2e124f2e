// Stand-in for Prime31's Facebook plug-in: the session is the permissions asked for; posts are logged and answered at once.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class FacebookAndroid
	{
		static bool initialized;
		internal static string[] permissions = new string[0];

		public static void init(bool printDebugLogs) { initialized = true; }

		/// <summary>
		/// Login here stores the permissions at once after init, with no dialog or events, unlike
		/// the plug-in.
		/// </summary>
		public static void loginWithPublishPermissions(string[] permissions)
		{
			if (initialized) FacebookAndroid.permissions = permissions;
		}
	}

	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();
		int posts;

		public void postMessage(string message, Action<string, object> completionHandler)
		{
			Debug.Log("facebook post: " + message);
			if (Array.IndexOf(FacebookAndroid.permissions, "publish_actions") < 0)
				completionHandler("facebook: no session with publish_actions", null);
			else
				completionHandler(null, new Dictionary<string, object> { { "id", "post_" + ++posts } });
		}
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			IDictionary d = obj as IDictionary;
			if (d == null) { Debug.Log(obj); return; }
			foreach (DictionaryEntry e in d) Debug.Log(e.Key + ": " + e.Value);
		}
	}
}
