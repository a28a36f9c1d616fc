// Stand-in for the trail package's Spline: only the nested subNode type that Node declares.
using System;

public class Spline
{
    [Serializable]
    public class subNode
    {
    }
}
