// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): a plain local stand-in written from the
// game's calls (no network, not the vendor's code). The host delivers a token or a message to raise the
// events.
using System;
using UnityEngine;

namespace Firebase.Messaging
{
	public class FirebaseMessage
	{
		public string From { get; set; }
	}

	public class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; private set; }

		public TokenReceivedEventArgs(string token)
		{
			Token = token;
		}
	}

	public class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; private set; }

		public MessageReceivedEventArgs(FirebaseMessage message)
		{
			Message = message;
		}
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

		// Host side: what the messaging service would deliver.
		public static void DeliverToken(string token)
		{
			TokenReceived?.Invoke(null, new TokenReceivedEventArgs(token));
		}

		public static void DeliverMessage(FirebaseMessage message)
		{
			MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));
		}
	}
}
