/*
 * Keeps a serializable position with per-node distance and sub-node data; Invalidate restores the
 * distance to its initial value.
 */
using System;
using UnityEngine;

[Serializable]
public class Node
{
    public Vector3 position;
    public float distanceFromStart = -0.3f;
    public Spline.subNode[] subNodes = new Spline.subNode[11];

    public Node(Vector3 position) 
    {
        this.position = position;
    }

    public void Invalidate()
    {
        distanceFromStart = -0.3f;
    }
}
