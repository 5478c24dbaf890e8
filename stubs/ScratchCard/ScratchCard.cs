// Stand-in for the scratch-card asset, a small working replacement written from Carwash's calls.
// A card is an object with a SpriteRenderer and a ScratchCardManager: while the pointer is held on
// an unlocked card, a round brush erases the cells of a grid over the card's bounds along the
// pointer's path. EraseProgress reports the erased share of one card.
using System;
using UnityEngine;

public class ScratchCardManager : MonoBehaviour
{
    const int Cells = 24;
    const float Brush = 0.4f;

    public bool lockLayer;
    bool[] erased = new bool[Cells * Cells];
    Vector2? last;

    internal float ErasedShare { get; private set; }

    public void StartLayer(string car, string layer)
    {
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Cars/" + car + "/" + layer);
        ResetScratchCard();
    }

    public void ResetScratchCard()
    {
        erased = new bool[Cells * Cells];
        ErasedShare = 0;
    }

    void Update()
    {
        if (lockLayer || !Input.GetMouseButton(0))
        {
            last = null;
            return;
        }
        Vector2 to = Camera.main.ScreenToWorldPoint(Input.mousePosition), from = last ?? to;
        last = to;
        Bounds card = GetComponent<SpriteRenderer>().bounds;
        int count = 0;
        for (int i = 0; i < erased.Length; i++)
        {
            float x = card.min.x + (i % Cells + 0.5f) * card.size.x / Cells;
            float y = card.min.y + (i / Cells + 0.5f) * card.size.y / Cells;
            erased[i] |= Distance(x, y, from, to) <= Brush;
            if (erased[i]) count++;
        }
        ErasedShare = (float)count / erased.Length;
    }

    // From a point to the segment that the pointer went along.
    static float Distance(float x, float y, Vector2 a, Vector2 b)
    {
        float dx = b.x - a.x, dy = b.y - a.y, length = dx * dx + dy * dy;
        float t = length == 0 ? 0 : Math.Clamp(((x - a.x) * dx + (y - a.y) * dy) / length, 0, 1);
        float ex = a.x + t * dx - x, ey = a.y + t * dy - y;
        return (float)Math.Sqrt(ex * ex + ey * ey);
    }
}

public class EraseProgress : MonoBehaviour
{
    // The card that this measures.
    public ScratchCardManager card;
    public event Action<float> OnProgress;
    float reported;

    void Update()
    {
        if (card.ErasedShare == reported) return;
        reported = card.ErasedShare;
        OnProgress?.Invoke(reported);
    }
}
