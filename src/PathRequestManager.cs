/*
 * Runs pathfinding requests one at a time through a queue. Callers use the static methods to queue
 * either a single-target path or a search over several targets. Only one request is in flight at
 * once, and it is held in currentPathRequest. A PathFinding component on the same GameObject does
 * the work. When it is done, it must call the finish method that matches the request type. That
 * method invokes the stored callback, clears the busy flag and starts the next queued request.
 * Awake must run before any request, because the static methods go through Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PathRequestManager : MonoBehaviour
{
    struct PathRequest
    {
        public Vector3 pathStart;
        public Vector3 pathEnd;
        public System.Action<ANode, ANode, List<ANode>, bool> callback;
        /// <summary>
        /// Set only for multi-target requests, while callback is set only for single-target ones.
        /// The other field keeps its default of null.
        /// </summary>
        public Action<ANode, ANode, ANode, List<ANode> , bool> callbackForShelf;
        public string name;
        public Vector3[] endPaths;
        public REQUEST_TYPE type;
        public Shelf shelfNode;
        /// <summary>
        /// Overloads that are given no quantity pass -1.
        /// </summary>
        public int orderQty;
       

        /// <summary>
        /// The call to this() first sets every field to its default, so the fields this constructor
        /// does not assign stay null or zero.
        /// </summary>
        public PathRequest(string _name, Vector3 _pathStart, Vector3 _pathEnd, REQUEST_TYPE _type, System.Action<ANode, ANode, List<ANode>, bool> _callback) : this()
        {
            name = _name;
            pathStart = _pathStart;
            pathEnd = _pathEnd;
            callback = _callback;
            this.type = _type;
        }

        public PathRequest(string _name, Vector3 _pathStart, Vector3[] _pathEnd, Shelf _shelfNode,int currentOrderQty, REQUEST_TYPE _type, Action<ANode, ANode, ANode, List<ANode>, bool> _callbackForShelf) : this()
        {
            name = _name;
            pathStart = _pathStart;
            endPaths = _pathEnd;
            this.callbackForShelf = _callbackForShelf;
            this.type = _type;
            this.shelfNode = _shelfNode;
            orderQty = currentOrderQty;
        }
    }


    PathRequest currentPathRequest;

    static PathRequestManager Instance;
    PathFinding pathfinding;
    /// <summary>
    /// True from dequeue until a finish method runs. Until then, new requests wait in the queue.
    /// </summary>
    bool isProcessingPath;


    /// <summary>
    /// Inside this class, this nested five-argument delegate is what Action refers to. The
    /// multi-target callbacks use this type.
    /// </summary>
    public delegate void Action<T1, T2, T3, T4, T5>(T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);

    Queue<PathRequest> pathRequestQueue = new Queue<PathRequest>();

    private void Awake()
    {
        Instance = this;
        pathfinding = GetComponent<PathFinding>();
    }


    public static void RequestNodeFromTargets(string name, Vector3 startPath, Vector3[] endPath, Shelf shelfNode, int orderQty, Action<ANode, ANode, ANode, List<ANode>, bool> callback)
    {
        PathRequest newRequest = new PathRequest(name, startPath, endPath, shelfNode, orderQty, REQUEST_TYPE.TAREGETS, callback);
        Instance.pathRequestQueue.Enqueue(newRequest);
        // Starts the request now if nothing is in flight. Otherwise it waits its turn in FIFO
        // order.
        Instance.TryProcessNext();
    }

    public static void RequestNodeFromTargets(Vector3 startPath, Vector3[] endPath, Shelf shelfNode, Action<ANode, ANode, ANode, List<ANode>, bool> callback)
    {
        RequestNodeFromTargets(string.Empty, startPath, endPath, shelfNode, -1, callback);
    }

    public static void RequestNodeFromTargets(Vector3 startPath, Vector3[] endPath, int currentRequiredQty, Action<ANode, ANode, ANode, List<ANode>, bool> callback)
    {
        RequestNodeFromTargets(string.Empty, startPath, endPath, null, currentRequiredQty, callback);
    }

    public static void RequestNodeFromTargets(string name, Vector3 startPath, Vector3[] endPath, Action<ANode, ANode, ANode, List<ANode>, bool> callback)
    {
        RequestNodeFromTargets(name, startPath, endPath, null, -1, callback);
    }



    public static void RequestPath(string name, Vector3 startPath, Vector3 endPath, Action<ANode, ANode, List<ANode>, bool> callback)
    {
        PathRequest newRequest = new PathRequest(name, startPath, endPath, REQUEST_TYPE.TARGET, callback);
        Instance.pathRequestQueue.Enqueue(newRequest);
        Instance.TryProcessNext();
    }

    public static void RequestPath(Vector3 startPath, Vector3 endPath, Action<ANode, ANode, List<ANode>, bool> callback)
    {
        RequestPath(string.Empty, startPath, endPath, callback);
    }

    void TryProcessNext()
    {
        // A no-op while busy or when the queue is empty. The finish methods call it again, so the
        // queue drains one request after another.
        if (!isProcessingPath && pathRequestQueue.Count > 0)
        {
            currentPathRequest = pathRequestQueue.Dequeue();
            isProcessingPath = true;
            if (currentPathRequest.type == REQUEST_TYPE.TARGET)
            {
                pathfinding.StartFindPath(currentPathRequest.name, currentPathRequest.pathStart, currentPathRequest.pathEnd);
            }
            else if (currentPathRequest.type == REQUEST_TYPE.TAREGETS)
            {
                Instance.pathfinding.StartFindPathFromTargets(currentPathRequest.pathStart,currentPathRequest.endPaths,currentPathRequest.shelfNode,currentPathRequest.orderQty);
            }
        }
    }

    /// <summary>
    /// Turns the shelf into its tile's node before the callback runs. A null shelf gives a null
    /// node. Only use this for multi-target requests, because callbackForShelf is null on
    /// single-target ones.
    /// </summary>
    public void FinishedProcessingForPaths(ANode startNode, ANode targetNode, Shelf shelfNode, List<ANode> path, bool success, string name = "")
    {
        ANode shelfTileNode = null;
        if (shelfNode != null)
        {
            shelfTileNode = shelfNode.ShelfView.tile.node;
        }
        currentPathRequest.callbackForShelf(startNode, targetNode, shelfTileNode, path, success);
        isProcessingPath = false;
        TryProcessNext();
    }

    /// <summary>
    /// Only use this for single-target requests, whose callback field is the one that is set.
    /// </summary>
    public void FinishedProcessingPath(ANode startNode, ANode targetNode, List<ANode> path, bool success, string name = "")
    {
        currentPathRequest.callback(startNode, targetNode, path, success);
        isProcessingPath = false;
        TryProcessNext();
    }

    enum REQUEST_TYPE
    {
        TARGET,
        TAREGETS
    }
}
