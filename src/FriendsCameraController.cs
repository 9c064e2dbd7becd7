using UnityEngine;

/// <summary>The camera of a friend's map; its camera is the one Util.isOnScreen uses outside the player's own map.</summary>
public class FriendsCameraController : MonoBehaviour
{
    public static Camera mainCamera;

    void Awake()
    {
        mainCamera = GetComponent<Camera>();
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }
    }

    void OnDestroy()
    {
        if (mainCamera != null && mainCamera.gameObject == gameObject)
        {
            mainCamera = null;
        }
    }
}
