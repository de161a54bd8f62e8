/*
 * Plain serializable data for a spline: its points and their mode indexes.
 */
using UnityEngine;
using System.Xml.Serialization;


public struct BezierSerializable
{
    public Vector3Serializable[] points;
    public int[] modeIndexs;
}
