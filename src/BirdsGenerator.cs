using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Birds flying over the map: after CustomStart, one is sent from the left edge every interval (at
/// most maxBirds at a time); MapEngine moves them each frame through CustomUpate, and a bird past
/// the right edge is removed.
/// </summary>
public class BirdsGenerator : MonoBehaviour
{
    public static BirdsGenerator Instance;

    public GameObject birdPrefab;
    public int maxBirds = 3;
    public float interval = 6f;
    public float speed = 2f;

    private readonly List<Transform> birds = new List<Transform>();
    private bool started;
    private float nextTime;

    void Awake()
    {
        Instance = this;
    }

    public IEnumerator CustomStart()
    {
        yield return new WaitForSeconds(1f);
        started = true;
        nextTime = Time.time;
    }

    public void CustomUpate()
    {
        if (!started)
        {
            return;
        }
        if (birdPrefab != null && birds.Count < maxBirds && Time.time >= nextTime)
        {
            nextTime = Time.time + interval;
            GameObject bird = Instantiate(birdPrefab);
            bird.transform.SetParent(transform);
            bird.transform.position = new Vector3(CameraController.MapMinX, Random.Range(CameraController.MapMinY, CameraController.MapMaxY), 0);
            bird.SetActive(true);
            birds.Add(bird.transform);
        }
        for (int i = birds.Count - 1; i >= 0; i--)
        {
            Transform bird = birds[i];
            if (bird == null)
            {
                birds.RemoveAt(i);
                continue;
            }
            bird.position += new Vector3(speed * Time.deltaTime, speed * 0.25f * Time.deltaTime, 0);
            if (bird.position.x > CameraController.MapMaxX)
            {
                birds.RemoveAt(i);
                Destroy(bird.gameObject);
            }
        }
    }
}
