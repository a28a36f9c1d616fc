// Stand-in for the trail package's TrailMaker: keeps a node at each new position while emitting;
// draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class TrailMaker : MonoBehaviour
{
    public bool emit;

    private List<Node> nodes = new List<Node>();

    public List<Node> Nodes { get { return nodes; } }

    public void Clear()
    {
        nodes = new List<Node>();
    }

    private void Update()
    {
        if (!emit)
        {
            return;
        }
        Vector3 position = transform.position;
        if (nodes.Count == 0 || nodes[nodes.Count - 1].position != position)
        {
            nodes.Add(new Node(position));
        }
    }
}
