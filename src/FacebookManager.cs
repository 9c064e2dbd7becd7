using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Social sign-in through the sign-in service: on success the account id is kept in the profile and
/// the profile and picture are sent again; a cancelled or failed sign-in changes nothing.
/// </summary>
public class FacebookManager : MonoBehaviour
{
    private static readonly List<string> permissions = new List<string> { "public_profile", "user_friends" };

    public void CallFBLogin()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(login);
        }
        else
        {
            login();
        }
    }

    private void login()
    {
        FB.LogInWithReadPermissions(permissions, onLogin);
    }

    private void onLogin(ILoginResult result)
    {
        AccessToken token = AccessToken.CurrentAccessToken;
        if (!FB.IsLoggedIn || token == null)
        {
            Debug.Log("Sign-in not completed: " + (result == null ? string.Empty : result.Error));
            return;
        }
        PlayerProfile.getInstance().Fbid = token.UserId;
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_PROFILE);
    }
}
