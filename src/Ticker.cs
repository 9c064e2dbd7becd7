using UnityEngine;

/// <summary>
/// The tick mark effect that GameObjectPooling keeps ready; nothing in the code reaches it beyond
/// taking it from the pool and handing it back.
/// </summary>
public class Ticker : MonoBehaviour
{
}
