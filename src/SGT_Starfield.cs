using UnityEngine;

/// <summary>
/// The starfield backdrop of the galaxy view. Nothing here draws, so only the field's extent is
/// worked out.
/// </summary>
public class SGT_Starfield : MonoBehaviour
{
    /// <summary>
    /// Returns the half-size of the cube, centred on the origin, that holds every star of the
    /// catalogue, so the star octree can be built to fit. Never less than 1.
    /// </summary>
    public float Generate()
    {
        float size = 1f;
        foreach (StarData star in GalaxyManager.stars)
        {
            size = Mathf.Max(Mathf.Max(size, Mathf.Abs(star.pos3D.x)), Mathf.Max(Mathf.Abs(star.pos3D.y), Mathf.Abs(star.pos3D.z)));
        }
        return size;
    }
}
