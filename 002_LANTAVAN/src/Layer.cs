/*
 * Represents one inspector-configured strip of sprites that is recycled as it scrolls. Setup
 * builds an Element per sprite renderer with a fixed half width, and the scroller calls
 * RepositionOnRight or RepositionOnLeft when a tile leaves the screen. Tiles acts as a rotation
 * offset that each reposition shifts by one, so GetElementAtOrder and LastElement find the
 * leftmost and rightmost tiles without reordering the list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Layer
{
    [SerializeField]
    public float rate;
    [SerializeField]
    public TileType type;
    [SerializeField]
    public List<SpriteRenderer> sprites;

    public List<Element> elements;

    public int Tiles { get; private set; }

    public void Setup()
    {
        elements = new List<Element>();
        for (int i = 0; i < sprites.Count; i++)
        {
            Sprite sprite = sprites[i].sprite;
            // Absolute value keeps the width positive for sprites mirrored with a negative x
            // scale.
            float halfWidth = Mathf.Abs(sprite.bounds.size.x * sprites[i].transform.localScale.x) / 2;
            elements.Add(new Element(sprites[i], sprites[i].transform, halfWidth));
        }
    }

    public void RepositionOnRight(int index, float rightScreenEdge)
    {
        var last = LastElement();
        var current = elements[index];
        Vector3 pos = current.transform.position;

        switch (type)
        {
            case TileType.Seamless:
                pos.x = last.RightEdge + current.halfWidth;
                break;
            case TileType.Grouped:
                Element next = elements[MathExtension.Mod(index + 1, elements.Count)];
                float diff = current.RightEdge - next.LeftEdge;
                // Keeps the gap that used to follow this tile: the left edge becomes
                // last.RightEdge + (next.LeftEdge - current.RightEdge). For example, a gap of 1
                // after a last right edge of 10 gives a left edge of 11.
                pos.x = last.RightEdge - diff + current.halfWidth;
                break;
            case TileType.Spaced:
                pos.x = rightScreenEdge + current.halfWidth;
                break;
        }

        current.transform.position = pos;

        // With 3 tiles and Tiles 0, moving elements[0] here makes Tiles 1, so order 0 becomes
        // elements[1] and LastElement becomes elements[0].
        Tiles++;
    }

    public void RepositionOnLeft(int index, float leftScreenEdge)
    {
        var first = GetElementAtOrder(0);
        var current = elements[index];
        Vector3 pos = current.transform.position;

        switch (type)
        {
            case TileType.Seamless:
                pos.x = first.LeftEdge - current.halfWidth;
                break;
            case TileType.Grouped:
                Element prev = elements[MathExtension.Mod(index - 1, elements.Count)];
                float diff = prev.RightEdge - current.LeftEdge;
                pos.x = first.LeftEdge + diff - current.halfWidth;
                break;
            case TileType.Spaced:
                pos.x = leftScreenEdge - current.halfWidth;
                break;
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
