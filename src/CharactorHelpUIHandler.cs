using UnityEngine;
using UnityEngine.UI;
using Analytics;

/// <summary>
/// The helping character of the tutorial with its speech bubble. FtueManager enables it while a help
/// step shows; setPostion puts it at the top of the screen when the tutorial hand is in the lower
/// half, and at the bottom otherwise, so it never covers what the hand points at.
/// </summary>
public class CharactorHelpUIHandler : MonoBehaviour
{
    public RectTransform panel;
    public Text helpText;
    public float margin = 150f;

    public void setPostion()
    {
        GameObject hand = Singleton<FtueManager>.Instance.Hand;
        bool handLow = true;
        if (hand != null && hand.activeSelf && CameraController.mainCamera != null)
        {
            handLow = CameraController.mainCamera.WorldToViewportPoint(hand.transform.position).y < 0.5f;
        }
        if (panel != null)
        {
            panel.position = new Vector3(Screen.width * 0.5f, handLow ? Screen.height - margin : margin, 0);
        }
    }
}
