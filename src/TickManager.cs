using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ticks shown over customers when a line of their order is served; each lives a short while,
/// and a new day removes them all.
/// </summary>
public class TickManager : Singleton<TickManager>
{
    public GameObject tickPrefab;
    public float lifeTime = 1.5f;
    public Vector3 offset = new Vector3(0, 1f, 0);
    readonly List<GameObject> ticks = new List<GameObject>();

    public void AddTick(Transform over)
    {
        GameObject tick = Instantiate(tickPrefab);
        tick.SetActive(true);
        tick.transform.SetParent(over, false);
        tick.transform.position = over.position + offset;
        ticks.Add(tick);
        Destroy(tick, lifeTime);
    }

    public void RemoveAllTick()
    {
        foreach (GameObject tick in ticks)
        {
            if (tick != null)
            {
                Destroy(tick);
            }
        }
        ticks.Clear();
    }
}
