/*
 * Describes a walkable region as a polygon of points with a height, holding nested sub-regions
 * kept sorted by ascending height. GetYByPos checks the children from highest to lowest and
 * returns the height of the first one containing the position, or the region's own height if none
 * does.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Ground
{
    public float groundY;
    public List<Vector3> points = new List<Vector3>();
    public List<Ground> childrens = new List<Ground>();

    public Ground(List<Vector3> ps, float y)
    {
        points.AddRange(ps);
        groundY = y;
    }

    public void Add(Ground g)
    {
        childrens.Add(g);
        // Ascending order lets GetYByPos scan from the end so the highest overlapping child wins;
        // e.g. children at 0.5 and 1.2 that both contain a point give 1.2.
        childrens.Sort((g1, g2) => g1.groundY > g2.groundY ? 1 : (g1.groundY == g2.groundY ? 0 : -1));
    }

    public bool IsInArea(Vector3 p)
    {
        return UnityExtension.IsInArea(p, points);
    }

    public float GetYByPos(Vector3 pos)
    {
        if (childrens == null)
            return groundY;
        for (int i = childrens.Count - 1; i > -1; i--)
        {
            if (childrens[i].IsInArea(pos))
                return childrens[i].groundY;
        }
        return groundY;
    }
}
