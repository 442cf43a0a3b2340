/*
 * Data holder pairing a point list with start and end point lists and their indices; the
 * constructor stores the lists as given, unchecked.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZoneCollisionInfo
{
    public List<Vector2> Points;
    public List<Vector2> StartPoints;
    public List<Vector2> EndPoints;
    public int StartIndex;
    public int EndIndex;

    public ZoneCollisionInfo(List<Vector2> points, List<Vector2> startPoints, int startIndex, List<Vector2> endPoints, int endIndex)
    {
        Points = points;
        StartPoints = startPoints;
        EndPoints = endPoints;
        StartIndex = startIndex;
        EndIndex = endIndex;
    }
}
