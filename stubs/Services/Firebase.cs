// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): a plain local stand-in written from the
// game's calls (no network, not the vendor's code). The game subscribes to the events; with no messaging
// service here, nothing raises them.
using System;
using UnityEngine;

namespace Firebase.Messaging
{
	public class FirebaseMessage
	{
		public string From { get; }
	}

	public class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; }
	}

	public class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; }
	}

	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

		static FirebaseMessaging()
		{
			Engine.Resetting += () => {
				TokenReceived = null;
				MessageReceived = null;
			};
		}
	}
}
