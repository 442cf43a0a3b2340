// Stand-in for the Triangulator script the game took from the Unify community wiki (not available here),
// written anew: ear-clipping triangulation of a simple polygon given in either winding.
// Every triangle comes out clockwise in the x/y plane (x right, y up), so with Unity's convention
// (triangle a,b,c faces Cross(b - a, c - a)) the mesh's normals point to -z, towards a camera looking along +z.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Triangulator
{
    private readonly Vector2[] _points;

    public Triangulator(Vector2[] points)
    {
        _points = points ?? new Vector2[0];
    }

    // Indices into the points, three per triangle. Fewer than three points give none.
    public int[] Triangulate()
    {
        int n = _points.Length;
        if (n < 3) return new int[0];

        // Work on the outline in counter-clockwise order.
        var ring = new List<int>(n);
        if (SignedArea() >= 0) for (int i = 0; i < n; i++) ring.Add(i);
        else for (int i = n - 1; i >= 0; i--) ring.Add(i);

        double eps = Epsilon();
        var result = new List<int>(3 * (n - 2));
        int at = 0, triedSinceClip = 0;
        while (ring.Count > 3)
        {
            int m = ring.Count;
            if (at >= m) at = 0;
            int prev = ring[(at + m - 1) % m], cur = ring[at], next = ring[(at + 1) % m];

            if (Cross(prev, cur, next) > eps && !AnyPointInside(prev, cur, next, ring))
            {
                Emit(result, prev, cur, next);
                ring.RemoveAt(at);
                triedSinceClip = 0;
                continue;
            }

            at++;
            if (++triedSinceClip < m) continue;

            // A whole round without an ear: the rest is degenerate (collinear points) or, through rounding,
            // not quite simple. Remove one vertex so the loop always ends: a collinear one if there is one
            // (no area is lost), else the most convex one, kept as a triangle when it has area.
            int pick = -1;
            double best = double.NegativeInfinity;
            for (int k = 0; k < m; k++)
            {
                double c = Cross(ring[(k + m - 1) % m], ring[k], ring[(k + 1) % m]);
                if (Math.Abs(c) <= eps) { pick = k; best = c; break; }
                if (c > best) { best = c; pick = k; }
            }
            if (best > eps) Emit(result, ring[(pick + m - 1) % m], ring[pick], ring[(pick + 1) % m]);
            ring.RemoveAt(pick);
            at = pick;
            triedSinceClip = 0;
        }
        if (Cross(ring[0], ring[1], ring[2]) > eps) Emit(result, ring[0], ring[1], ring[2]);
        return result.ToArray();
    }

    // (a, b, c) is counter-clockwise; it is written clockwise.
    private static void Emit(List<int> result, int a, int b, int c)
    {
        result.Add(a);
        result.Add(c);
        result.Add(b);
    }

    // Twice the signed area: positive for a counter-clockwise outline.
    private double SignedArea()
    {
        double sum = 0;
        for (int i = 0, j = _points.Length - 1; i < _points.Length; j = i++)
            sum += (double)_points[j].x * _points[i].y - (double)_points[i].x * _points[j].y;
        return sum;
    }

    // Positive when a -> b -> c turns left (counter-clockwise).
    private double Cross(int a, int b, int c)
    {
        Vector2 pa = _points[a], pb = _points[b], pc = _points[c];
        return ((double)pb.x - pa.x) * ((double)pc.y - pa.y) - ((double)pb.y - pa.y) * ((double)pc.x - pa.x);
    }

    // Whether a vertex of the outline, other than the triangle's own corners (or points at the same place),
    // lies inside the counter-clockwise triangle a, b, c or on its sides.
    private bool AnyPointInside(int a, int b, int c, List<int> ring)
    {
        Vector2 pa = _points[a], pb = _points[b], pc = _points[c];
        foreach (int k in ring)
        {
            if (k == a || k == b || k == c) continue;
            Vector2 p = _points[k];
            if (Same(p, pa) || Same(p, pb) || Same(p, pc)) continue;
            if (Side(pa, pb, p) >= 0 && Side(pb, pc, p) >= 0 && Side(pc, pa, p) >= 0) return true;
        }
        return false;
    }

    private static double Side(Vector2 a, Vector2 b, Vector2 p) =>
        ((double)b.x - a.x) * ((double)p.y - a.y) - ((double)b.y - a.y) * ((double)p.x - a.x);

    private static bool Same(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;

    // A tolerance for "no area", scaled to the polygon's size.
    private double Epsilon()
    {
        float minX = _points[0].x, maxX = minX, minY = _points[0].y, maxY = minY;
        foreach (var p in _points)
        {
            minX = Math.Min(minX, p.x); maxX = Math.Max(maxX, p.x);
            minY = Math.Min(minY, p.y); maxY = Math.Max(maxY, p.y);
        }
        double size = Math.Max(maxX - minX, maxY - minY);
        return size * size * 1e-12;
    }
}
