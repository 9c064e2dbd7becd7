/*
 * Moves this object toward target along a path from the request queue. A path request is sent
 * every frame. Each successful non-empty result restarts FollowPath from the first waypoint.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Unit : MonoBehaviour
{
    public Transform target;
    float speed = 0.1f;
    List<ANode> path;
    int targetIndex;

    void Update()
    {
        PathRequestManager.RequestPath("hhhh", transform.position, target.position, OnPathFound);
    }

    public void OnPathFound(ANode startNode, ANode targetNode,List<ANode> newPath, bool pathSuceess)
    {
        path = newPath;
        if (pathSuceess && path.Count > 0)
        {
            targetIndex = 0;
            // The coroutine is started and stopped by its string name. StopCoroutine(string) only
            // stops coroutines that were started that way.
            StopCoroutine("FollowPath");
            StartCoroutine("FollowPath");
        }
    }

    IEnumerator FollowPath()
    {
        ANode currentWaypoint = path[0];

        while (true)
        {
            // MoveTowards lands exactly on the waypoint once it is within one step, so this
            // equality check is reached.
            if (transform.position == currentWaypoint.position)
            {
                targetIndex++;
                if (targetIndex >= path.Count)
                {
                    yield break;
                }
                currentWaypoint = path[targetIndex];
            }

            // speed is a distance per frame, not per second.
            transform.position = Vector3.MoveTowards(transform.position, currentWaypoint.position, speed);
            yield return null;

        }
    }
}
