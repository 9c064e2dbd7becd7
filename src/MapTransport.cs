using UnityEngine;

/// <summary>
/// A vehicle that drives round the map along its waypoints. isFirstTime stays set until the camera
/// has zoomed in once after its first glide.
/// </summary>
public class MapTransport : MonoBehaviour
{
    public static bool isFirstTime = true;

    public Transform[] points = new Transform[0];
    public float speed = 1.5f;
    private int next;

    public int NextPoint { get { return next; } }

    void Update()
    {
        if (points.Length == 0 || points[next] == null)
        {
            return;
        }
        Vector3 target = points[next].position;
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, target) < 0.01f)
        {
            next = (next + 1) % points.Length;
        }
    }
}
