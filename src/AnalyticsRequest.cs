using System.Collections;
using System.Text;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// One analytics call: posts its JSON to the analytics service, keeps the analytics profile id
/// that the profile answers give (which opens the gate for events), then goes back to
/// CustomAnalytics' pool.
/// </summary>
public class AnalyticsRequest : MonoBehaviour
{
    private ANALYTICS_STATE state;

    public void request(string url, ANALYTICS_STATE _state, JSONObject jc)
    {
        state = _state;
        StartCoroutine(send(url, jc == null ? "{}" : jc.ToString()));
    }

    private IEnumerator send(string url, string body)
    {
        UnityWebRequest www = new UnityWebRequest(url);
        UploadHandlerRaw upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body));
        upload.contentType = "application/json";
        www.uploadHandler = upload;
        www.downloadHandler = new DownloadHandlerBuffer();
        www.method = "POST";
        www.timeout = 15;
        yield return www.Send();
        if (!www.isError && (state == ANALYTICS_STATE.CREATE_ANALYTICS_PROFILE || state == ANALYTICS_STATE.UPDATE_OR_GET_ANALYTICS_PROFILE))
        {
            JSONNode answer = JSON.Parse(www.downloadHandler.text);
            if (answer != null && "OK".Equals((string)answer["Result"]) && answer[PlayBlazerConstants.ATTRIBUTE_USER_ID] != null)
            {
                CustomAnalytics.gameAliveUserID = answer[PlayBlazerConstants.ATTRIBUTE_USER_ID].AsInt;
                PlayerPrefs.SetInt("gameAliveUserID", CustomAnalytics.gameAliveUserID);
                PlayerPrefs.Save();
                CustomAnalytics.isStarted = true;
            }
        }
        Singleton<CustomAnalytics>.Instance.addHttpRequestbackToPool(this);
    }
}
