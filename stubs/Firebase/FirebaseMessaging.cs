// Stand-in for the Firebase SDK: Firebase.Messaging (subscriptions succeed, no message ever arrives; a handler that
// joins TokenReceived gets this run's registration token on the next frame) (not the real SDK).
using System;
using UnityEngine;

namespace Firebase.Messaging
{
    public sealed class MessageReceivedEventArgs : EventArgs
    {
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                MessagingRunner.NextFrame(() => value(null, new TokenReceivedEventArgs(MessagingRunner.Get().Token)));
            }
            remove
            {
            }
        }

        public static void Subscribe(string topic)
        {
            Debug.Log("[Firebase Messaging] subscribed to " + topic);
        }
    }
}
