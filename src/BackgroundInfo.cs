/*
 * Holds one callback per tile and runs it whenever Unity reports that the tile's renderer is no
 * longer seen by any camera.
 */
using UnityEngine;

public class BackgroundInfo : MonoBehaviour
{
    Renderer rendere;

    System.Action Result;

    void Start()
    {
        rendere = GetComponent<Renderer>();
    }

    void Update()
    {
    }

    public void CheckBackgroundVisibility(System.Action result)
    {
        // Replaces any earlier callback, so only the last one registered runs.
        Result = result;
    }

    void OnBecameInvisible()
    {
        if (Result != null)
        {
            Result();
        }
    }
}
