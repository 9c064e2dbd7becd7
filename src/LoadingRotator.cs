using UnityEngine;

/// <summary>A waiting spinner: turns its object by degreesPerSecond while it is shown.</summary>
public class LoadingRotator : MonoBehaviour
{
    public float degreesPerSecond = -360f;

    void Update()
    {
        transform.Rotate(0f, 0f, degreesPerSecond * Time.unscaledDeltaTime);
    }
}
