/*
 * Recycles three background tiles in a loop: when one leaves every camera's view, it jumps one
 * tile width past the tile before it (1 after 3, 2 after 1, 3 after 2).
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    public BackgroundInfo background1;
    public BackgroundInfo background2;
    public BackgroundInfo background3;
    public Camera mainCamera;
    void Start()
    {
        // If any tile is unassigned, no callbacks are registered, so no tile ever moves.
        if (CheckBackgroundIsNull())
        {
            return;
        }
        // Taken from tile 1 alone, so all tiles must share one width; width 20 with tile 3 at x 40
        // puts tile 1 at x 60.
        float width = background1.GetComponent<Renderer>().bounds.size.x;
        background1.CheckBackgroundVisibility(() =>
        {
            // Rechecked here because a tile may be destroyed after Start.
            if (CheckBackgroundIsNull() == false)
            {
                background1.transform.position = background3.transform.position + new Vector3(width, 0, 0);
            }
        });
        background2.CheckBackgroundVisibility(() =>
        {
            if (CheckBackgroundIsNull() == false)
            {
                background2.transform.position = background1.transform.position + new Vector3(width, 0, 0);
            }
        });
        background3.CheckBackgroundVisibility(() =>
        {
            if (CheckBackgroundIsNull() == false)
            {
                background3.transform.position = background2.transform.position + new Vector3(width, 0, 0);
            }
        });
    }

    void Update()
    {
    }

    private bool CheckBackgroundIsNull()
    {
        if (background1 == null || background2 == null || background3 == null)
        {
            return true;
        }
        return false;
    }
}
