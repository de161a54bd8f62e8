/*
 * Provides a constructor-built layer that recycles tiles like Layer but uses a bool to choose
 * between seamless and gap-preserving placement, plus the helpers both layers use. Element caches
 * a sprite's half width and derives its edges from the live transform position, so the edges
 * follow every move. MathExtension.Mod is the wrapping index that turns the Tiles offset into list
 * positions.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

class ParallaxLayer
{
    public float rate;
    public bool seamlessTile;
    public List<Element> elements = new List<Element>();

    public ParallaxLayer(float rate, bool seamlessTile, List<SpriteRenderer> renderers)
    {
        this.rate = rate;
        this.seamlessTile = seamlessTile;

        for (int i = 0; i < renderers.Count; i++)
        {
            Sprite sprite = renderers[i].sprite;
            float halfWidth = Mathf.Abs(sprite.bounds.size.x * renderers[i].transform.localScale.x) / 2;
            elements.Add(new Element(renderers[i], renderers[i].transform, halfWidth));
        }
    }

    public int Tiles { get; private set; }

    public void RepositionOnRight(int index)
    {
        var last = LastElement();
        var current = elements[index];
        Vector3 pos = current.transform.position;

        if (seamlessTile)
        {
            pos.x = last.RightEdge + current.halfWidth;
        }
        else
        {
            Element next = elements[MathExtension.Mod(index + 1, elements.Count)];
            float diff = current.RightEdge - next.LeftEdge;
            pos.x = last.RightEdge - diff + current.halfWidth;
        }

        current.transform.position = pos;
        Tiles++;
    }

    public void RepositionOnLeft(int index)
    {
        var first = GetElementAtOrder(0);
        var current = elements[index];
        Vector3 pos = current.transform.position;

        if (seamlessTile)
        {
            pos.x = first.LeftEdge - current.halfWidth;
        }
        else
        {
            Element prev = elements[MathExtension.Mod(index - 1, elements.Count)];
            float diff = prev.RightEdge - current.LeftEdge;
            // Mirror of the right-hand case: keeps the gap that preceded this tile, so the new
            // right edge sits that far to the left of the current first tile.
            pos.x = first.LeftEdge + diff - current.halfWidth;
        }

        current.transform.position = pos;
        Tiles--;
    }

    public Element LastElement()
    {
        return GetElementAtOrder(elements.Count - 1);
    }

    public Element GetElementAtOrder(int index)
    {
        return elements[MathExtension.Mod(index + Tiles, elements.Count)];
    }
}

public static class MathExtension
{
    /// <summary>
    /// Returns a value in [0, modFactor) for a positive modFactor, unlike %, whose sign follows
    /// num; for example, Mod(-1, 3) is 2 and Mod(4, 3) is 1. A modFactor of zero throws
    /// DivideByZeroException.
    /// </summary>
    public static int Mod(int num, int modFactor)
    {
        int value = (num % modFactor);
        if (value < 0)
            value = modFactor + value;

        return value;
    }
}

public class Element
{
    public SpriteRenderer renderer;
    public Transform transform;
    /// <summary>
    /// Half of the rendered width, fixed when the element is built; it does not change if the scale
    /// changes later.
    /// </summary>
    public float halfWidth;

    public float RightEdge
    {
        get { return transform.position.x + halfWidth; }
    }

    public float LeftEdge
    {
        get { return transform.position.x - halfWidth; }
    }

    public float XPos
    {
        get { return transform.position.x; }
    }

    public Element(SpriteRenderer renderer, Transform transform, float halfWidth)
    {
        this.renderer = renderer;
        this.transform = transform;
        this.halfWidth = halfWidth;
    }
}
