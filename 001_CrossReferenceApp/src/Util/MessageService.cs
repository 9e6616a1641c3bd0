using System;
using System.Collections.Generic;

namespace CrossReferenceApp.Util
{
    /// <summary>
    /// In-app messages by key: SendMessage runs every action subscribed to the key until it is
    /// unsubscribed.
    /// </summary>
    public class MessageService
    {
        public static MessageService Current { get; } = new MessageService();

        readonly Dictionary<string, Action> subscribers = new Dictionary<string, Action>();

        public void Subscribe(string message, Action action)
        {
            subscribers.TryGetValue(message, out var actions);
            subscribers[message] = actions + action;
        }

        public void Unsubscribe(string message)
        {
            subscribers.Remove(message);
        }

        public void SendMessage(string message)
        {
            if (subscribers.TryGetValue(message, out var actions))
                actions();
        }
    }
}
