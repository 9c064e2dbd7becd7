using UnityEngine;

/// <summary>
/// A vehicle on the map. isFirstTime stays set until the camera has zoomed in once after its
/// first glide.
/// </summary>
public class MapTransport : MonoBehaviour
{
    public static bool isFirstTime = true;
}
