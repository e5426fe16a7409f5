using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stars sorted into nested boxes so a range query looks only at boxes near the point. Each box
/// holds up to capacity stars, then splits into eight.
/// </summary>
public class Octree
{
    // Stars at one place (the parts of a double star) can never be split apart, so splitting
    // stops at this depth.
    const int maxDepth = 10;

    Vector3 min, max;
    int capacity, depth;
    Octree top;
    Octree[] children;
    List<Vector3> positions = new List<Vector3>();
    List<StarData> stars = new List<StarData>();

    public Octree Top { get { return top; } }

    public Octree(float xMin, float yMin, float zMin, float xMax, float yMax, float zMax, int capacity)
    {
        min = new Vector3(xMin, yMin, zMin);
        max = new Vector3(xMax, yMax, zMax);
        this.capacity = Math.Max(1, capacity);
        top = this;
    }

    public void AddNode(Vector3 pos, StarData star)
    {
        if (children != null)
        {
            children[ChildIndex(pos)].AddNode(pos, star);
            return;
        }
        positions.Add(pos);
        stars.Add(star);
        if (stars.Count > capacity && depth < maxDepth)
        {
            Vector3 mid = (min + max) * 0.5f;
            children = new Octree[8];
            for (int i = 0; i < 8; i++)
            {
                Vector3 a = new Vector3((i & 1) == 0 ? min.x : mid.x, (i & 2) == 0 ? min.y : mid.y, (i & 4) == 0 ? min.z : mid.z);
                Vector3 b = new Vector3((i & 1) == 0 ? mid.x : max.x, (i & 2) == 0 ? mid.y : max.y, (i & 4) == 0 ? mid.z : max.z);
                children[i] = new Octree(a.x, a.y, a.z, b.x, b.y, b.z, capacity) { top = top, depth = depth + 1 };
            }
            for (int i = 0; i < stars.Count; i++)
            {
                children[ChildIndex(positions[i])].AddNode(positions[i], stars[i]);
            }
            positions.Clear();
            stars.Clear();
        }
    }

    /// <summary>
    /// The stars within sqrt(sqrRange) of pos, nearest first, at most max of them; null when there
    /// are none.
    /// </summary>
    public List<StarData> GetNodesBySqrMagnitude(Vector3 pos, float sqrRange, int max)
    {
        List<KeyValuePair<float, StarData>> found = new List<KeyValuePair<float, StarData>>();
        Collect(pos, sqrRange, found);
        if (found.Count == 0) return null;
        found.Sort((a, b) => a.Key.CompareTo(b.Key));
        List<StarData> result = new List<StarData>();
        for (int i = 0; i < found.Count && i < max; i++)
        {
            result.Add(found[i].Value);
        }
        return result;
    }

    void Collect(Vector3 pos, float sqrRange, List<KeyValuePair<float, StarData>> found)
    {
        // The squared distance from pos to the nearest point of this box; 0 inside it.
        float dx = Math.Max(0f, Math.Max(min.x - pos.x, pos.x - max.x));
        float dy = Math.Max(0f, Math.Max(min.y - pos.y, pos.y - max.y));
        float dz = Math.Max(0f, Math.Max(min.z - pos.z, pos.z - max.z));
        if (dx * dx + dy * dy + dz * dz > sqrRange) return;
        for (int i = 0; i < stars.Count; i++)
        {
            float d = (positions[i] - pos).sqrMagnitude;
            if (d <= sqrRange) found.Add(new KeyValuePair<float, StarData>(d, stars[i]));
        }
        if (children != null)
        {
            foreach (Octree child in children) child.Collect(pos, sqrRange, found);
        }
    }

    int ChildIndex(Vector3 pos)
    {
        Vector3 mid = (min + max) * 0.5f;
        return (pos.x >= mid.x ? 1 : 0) | (pos.y >= mid.y ? 2 : 0) | (pos.z >= mid.z ? 4 : 0);
    }
}
