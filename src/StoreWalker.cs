using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks its object to a point at a steady speed in game time: along the A* path of the scene's
/// PathRequestManager when the scene has one and a path is found, otherwise straight there.
/// </summary>
public class StoreWalker : MonoBehaviour
{
    public float speed = 2f;
    public List<Vector3> Path = new List<Vector3>();
    bool waitingForPath;

    public bool Walking { get { return waitingForPath || Path.Count > 0; } }

    /// <summary>The walker of a hero or customer, added on first use.</summary>
    public static StoreWalker On(GameObject go)
    {
        StoreWalker walker = go.GetComponent<StoreWalker>();
        return walker != null ? walker : go.AddComponent<StoreWalker>();
    }

    public void WalkTo(Vector3 target)
    {
        Path.Clear();
        target.z = transform.position.z;
        if (FindObjectOfType<PathRequestManager>() == null)
        {
            Path.Add(target);
            return;
        }
        waitingForPath = true;
        PathRequestManager.RequestPath(name, transform.position, target, (start, end, nodes, found) =>
        {
            if (!waitingForPath)
            {
                return;
            }
            waitingForPath = false;
            Path.Clear();
            if (found)
            {
                foreach (ANode node in nodes)
                {
                    Path.Add(new Vector3(node.position.x, node.position.y, target.z));
                }
            }
            Path.Add(target);
        });
    }

    public void Stop()
    {
        waitingForPath = false;
        Path.Clear();
    }

    void Update()
    {
        if (SupermallEngine.Pause || Path.Count == 0)
        {
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, Path[0], speed * Time.deltaTime);
        if (transform.position == Path[0])
        {
            Path.RemoveAt(0);
        }
    }

    protected void OnDestroy()
    {
        waitingForPath = false;
    }
}
