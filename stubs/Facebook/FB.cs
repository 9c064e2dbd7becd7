// Stand-in for the social sign-in service (Facebook.Unity), written from the game's calls (FB.IsLoggedIn).
// Nobody is signed in: a login answers "cancelled".
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public class AccessToken
    {
        public string UserId { get; set; }
        public static AccessToken CurrentAccessToken { get { return FB.Token; } }
    }

    public static class FB
    {
        internal static AccessToken Token;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return Token != null; } }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>The user does not sign in: the callback gets a cancelled result.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            callback?.Invoke(new LoginResult { Error = "Login cancelled" });
        }

        private class LoginResult : ILoginResult
        {
            public string Error { get; set; }
        }
    }
}
