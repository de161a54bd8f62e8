/*
 * Applies the inspector's sorting layer and order to this object's renderer once, on Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class SetSortingLayer : MonoBehaviour
{
    public string layer;
    public int order;
    void Awake()
    {
        var rend = GetComponent<Renderer>();
        rend.sortingLayerName = layer;
        rend.sortingOrder = order;
    }
}
