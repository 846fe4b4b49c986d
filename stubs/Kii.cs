// Stand-in for Kii Cloud (the sign-in and push service), kept in memory: users register and
// log in with their password, and subscribe to topics.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace KiiCorp.Cloud.Storage {

	public interface KiiSubscribable {
	}

	public class KiiTopic : KiiSubscribable {
		internal string name;
	}

	public static class Kii {
		public static KiiTopic Topic(string name) {
			return new KiiTopic { name = name };
		}
	}

	public class KiiPushSubscription {
		internal readonly List<KiiSubscribable> subscribed = new List<KiiSubscribable>();

		public void Subscribe(KiiSubscribable target, Action<KiiSubscribable, Exception> callback) {
			subscribed.Add(target);
			// Calls back at once with no error, and no server is asked.
			callback(target, null);
		}
	}

	public class KiiUser {
		/// <summary>
		/// Users live only in this static table for the run, whereas Kii Cloud keeps them on its
		/// server.
		/// </summary>
		static readonly Dictionary<string, KiiUser> users = new Dictionary<string, KiiUser>();
		readonly string username;
		string password;

		KiiUser(string username) {
			this.username = username;
			PushSubscription = new KiiPushSubscription();
		}

		public static KiiUser CurrentUser { get; private set; }
		public static string AccessToken { get; private set; }
		public KiiPushSubscription PushSubscription { get; private set; }

		public class Builder {
			internal string username;

			public KiiUser Build() {
				return new KiiUser(username);
			}
		}

		public static Builder BuilderWithName(string username) {
			return new Builder { username = username };
		}

		public void Register(string password, Action<KiiUser, Exception> callback) {
			if (users.ContainsKey(username)) {
				callback(null, new InvalidOperationException("USER_ALREADY_EXISTS"));
				return;
			}
			this.password = password;
			users[username] = this;
			SetCurrent(this);
			callback(this, null);
		}

		public static void LogIn(string username, string password, Action<KiiUser, Exception> callback) {
			if (!users.ContainsKey(username) || users[username].password != password) {
				callback(null, new UnauthorizedAccessException("invalid_grant"));
				return;
			}
			SetCurrent(users[username]);
			callback(CurrentUser, null);
		}

		static void SetCurrent(KiiUser user) {
			CurrentUser = user;
			AccessToken = Guid.NewGuid().ToString("N");
		}
	}
}

namespace KiiCorp.Cloud.Unity {

	public class KiiPushPlugin : MonoBehaviour {
	}
}
