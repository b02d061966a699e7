// Stand-in for the Firebase SDK: Firebase.Messaging (subscriptions succeed, no message or token ever arrives) (not the real SDK).
using System;
using UnityEngine;

namespace Firebase.Messaging
{
    public sealed class MessageReceivedEventArgs : EventArgs
    {
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

        public static void Subscribe(string topic)
        {
            Debug.Log("[Firebase Messaging] subscribed to " + topic);
        }
    }
}
