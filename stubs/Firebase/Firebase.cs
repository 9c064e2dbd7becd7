// Stand-in for the push-message service (Firebase, Firebase.Messaging), written from FCMHandler's calls.
// Its tasks complete at once; no message arrives unless a test raises one (FirebaseMessaging.TestRaiseMessage).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }

    public class FirebaseException : Exception
    {
        public int ErrorCode { get; private set; }
    }
}

namespace Firebase.Messaging
{
    /// <summary>Error codes of the messaging service, as carried in FirebaseException.ErrorCode.</summary>
    public enum Error
    {
        None = 0
    }

    public sealed class FirebaseNotification : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public sealed class FirebaseMessage
    {
        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
        public FirebaseNotification Notification { get; set; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; private set; }

        public MessageReceivedEventArgs(FirebaseMessage message)
        {
            Message = message;
        }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; private set; }
    }

    public static class FirebaseMessaging
    {
        private static readonly HashSet<string> topics = new HashSet<string>();

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

        public static bool TokenRegistrationOnInitEnabled { get; set; } = true;

        public static Task SubscribeAsync(string topic)
        {
            lock (topics) topics.Add(topic);
            return Task.CompletedTask;
        }

        public static Task UnsubscribeAsync(string topic)
        {
            lock (topics) topics.Remove(topic);
            return Task.CompletedTask;
        }

        public static Task RequestPermissionAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>Test hook: whether the device is subscribed to the topic.</summary>
        public static bool TestIsSubscribed(string topic)
        {
            lock (topics) return topics.Contains(topic);
        }

        /// <summary>Test hook: whether any handler listens for messages.</summary>
        public static bool TestHasMessageHandler
        {
            get { return MessageReceived != null; }
        }

        /// <summary>Test hook: delivers a data message to the handlers, as a push from the server would.</summary>
        public static void TestRaiseMessage(IDictionary<string, string> data)
        {
            FirebaseMessage message = new FirebaseMessage { Notification = new FirebaseNotification() };
            foreach (KeyValuePair<string, string> pair in data)
            {
                message.Data[pair.Key] = pair.Value;
            }
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));
        }
    }
}
