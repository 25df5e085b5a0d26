// Stand-in for the waypoint plug-in (PathManager, hoMove): a path is its child points in order; a
// mover follows its path at its speed and raises pathEnded at the end, which the scene wires.
using System;
using UnityEngine;

public class PathManager : MonoBehaviour
{
    public Vector3 GetWaypoint(int index) { return transform.GetChild(index).position; }
    public int Count { get { return transform.childCount; } }
}

public class hoMove : MonoBehaviour
{
    /// <summary>Raised when any mover reaches the end of its path.</summary>
    public static Action<hoMove> pathEnded;

    public PathManager pathContainer;
    public float speed = 10f;
    int next;

    void Update()
    {
        if (pathContainer == null || next >= pathContainer.Count) return;
        Vector3 target = pathContainer.GetWaypoint(next);
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if (transform.position == target && ++next == pathContainer.Count && pathEnded != null) pathEnded(this);
    }
}
