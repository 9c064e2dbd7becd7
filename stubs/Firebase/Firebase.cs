// Stand-in for the push-message service (Firebase, Firebase.Messaging), written from FCMHandler's calls.
// Its tasks complete at once; no message or token arrives unless a test raises one
// (FirebaseMessaging.TestRaiseMessage / TestRaiseToken).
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

        public FirebaseException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}

namespace Firebase.Messaging
{
    /// <summary>Error codes of the messaging service, as carried in FirebaseException.ErrorCode.</summary>
    public enum Error
    {
        None = 0,
        Unknown = 1,
        InvalidTopicName = 2,
        ServiceUnavailable = 3
    }

    public sealed class FirebaseNotification : IDisposable
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public bool Disposed { get; private set; }

        public void Dispose()
        {
            Disposed = true;
        }
    }

    public sealed class FirebaseMessage
    {
        public string From { get; set; }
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

        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }
    }

    public static class FirebaseMessaging
    {
        private static readonly HashSet<string> topics = new HashSet<string>();

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

        public static bool TokenRegistrationOnInitEnabled { get; set; } = true;
        public static bool PermissionGranted { get; private set; }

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
            PermissionGranted = true;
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
        public static void TestRaiseMessage(IDictionary<string, string> data, string from = "/topics/TestTopic")
        {
            FirebaseMessage message = new FirebaseMessage { From = from, Notification = new FirebaseNotification() };
            foreach (KeyValuePair<string, string> pair in data)
            {
                message.Data[pair.Key] = pair.Value;
            }
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));
        }

        /// <summary>Test hook: hands a registration token to the handlers.</summary>
        public static void TestRaiseToken(string token)
        {
            TokenReceived?.Invoke(null, new TokenReceivedEventArgs(token));
        }
    }
}
