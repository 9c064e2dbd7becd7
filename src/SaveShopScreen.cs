using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug page that loads the saved store of the slot typed in its input field: the text is kept
/// in inputFieldText, which the GET_STORAGE_DATA_DEBUG request sends and whose answer's data keys
/// carry it as a suffix.
/// </summary>
public class SaveShopScreen : MonoBehaviour
{
    public static string inputFieldText = string.Empty;

    public Text inputField;

    public void LoadSlot()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        inputFieldText = inputField != null ? inputField.text.Trim() : string.Empty;
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_STORAGE_DATA_DEBUG);
    }
}
