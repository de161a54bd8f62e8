/*
 * Drives the parallax background and the centering animation that brings a foreground hill to the
 * start position. Setup must run first: it measures the screen edges, prepares every Layer,
 * records where the foreground's first tile sits, and hides the hammer and castle. Each frame the
 * constant layers drift, while the parallax layers, and the castle and hammer once shown, move
 * only while scrolling is on. CenterMap halts scrolling and eases the foreground by a computed
 * distance, recycling tiles and toggling hills as they wrap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ParallaxScroller : MonoBehaviour
{
    float leftScreenEdge, rightScreenEdge;
    float speed = -1.0f;
    float foregroundCenterPos;

    bool scroll = true;
    bool centering;
    
    public AnimationCurve lerpCurve;
    public ToggleHill[] foregroundHills;

    GameObject hammer;
    float hammerPos;
    GameObject castle;
    float castlePos;

    public List<Layer> parallaxLayers;
    public List<Layer> constantLayers;

    public void Setup(GameObject hammer, GameObject castle)
    {
        SetCameraBounds();
        SetupLayers();
        // Read after SetupLayers because foreLayer is only assigned there; this x is the target
        // every centering pass aims for.
        foregroundCenterPos = foreLayer.GetElementAtOrder(0).XPos;
        this.hammer = hammer;
        this.castle = castle;
        hammerPos = hammer.transform.position.x;
        castlePos = castle.transform.position.x;

        castle.SetActive(false);
        hammer.SetActive(false);
    }

    Layer foreLayer;

    void SetupLayers()
    {
        for (int i = 0; i < parallaxLayers.Count; i++)
        {
            parallaxLayers[i].Setup();
        }

        for (int i = 0; i < constantLayers.Count; i++)
        {
            constantLayers[i].Setup();
        }

        // The first parallax layer is treated as the foreground; hill toggles and centering
        // distances are measured on it.
        foreLayer = parallaxLayers[0];
    }

    void Update()
    {
        for (int i = 0; i < constantLayers.Count; i++)
        {
            // Constant layers ignore scroll and speed: their step is rate times frame time, so
            // only the sign of rate sets their direction.
            MoveLayer(Time.deltaTime, constantLayers[i]);
        }

        if (!scroll)
            return;

        MoveLayers(Time.deltaTime * speed);

        // Update reads castle every frame, so Setup must have been called before Update first
        // runs.
        if (castle.activeSelf)
        {
            hammer.transform.position += new Vector3(Time.deltaTime * speed * foreLayer.rate, 0, 0);
            castle.transform.position += new Vector3(Time.deltaTime * speed * foreLayer.rate, 0, 0);
        }
    }

    public void CenterMap(Action callback)
    {
        StartCoroutine(CenterOnStartPos(callback));
        scroll = false;
    }

    IEnumerator CenterOnStartPos(Action callback)
    {
        float progression = 0.0f;
        float startTime = Time.time;
        float distance = NextHillPos();

        yield return null;

        // Moves at 12 units per second, capped at 2 seconds; for example, a distance of -6 takes
        // 0.5 s and a distance of 30 takes 2 s.
        float time = Mathf.Min(Mathf.Abs(distance) / 12f, 2.0f);

        float lastLerp = 0.0f;
        centering = true;
        hammer.SetActive(true);
        // The hammer and castle start offset by the distance and then move with the foreground, so
        // they end at their recorded positions when the curve reaches 1.
        hammer.transform.position = new Vector3(hammerPos - distance, hammer.transform.position.y, hammer.transform.position.z);
        castle.SetActive(true);
        castle.transform.position = new Vector3(castlePos - distance, castle.transform.position.y, castle.transform.position.z);

        while (progression < 1.0f)
        {
            progression = (Time.time - startTime) / time;
            float t = lerpCurve.Evaluate(progression);
            float lerp = Mathf.Lerp(0.0f, distance, t);
            float diff = lerp - lastLerp;
            // Dividing by the foreground rate makes MoveLayer shift the foreground by exactly diff
            // this frame while the other layers move in proportion. The foreground rate must
            // therefore be nonzero, and lastLerp limits each step to the increment since the
            // previous frame.
            float multiplier = diff / foreLayer.rate;

            MoveLayers(multiplier);

            lastLerp = lerp;
            hammer.transform.position += new Vector3(multiplier * foreLayer.rate, 0, 0);
            castle.transform.position += new Vector3(multiplier * foreLayer.rate, 0, 0);

            if (progression < 1.0f)
            {
                yield return null;
            }
        }

        ToggleHill(foreLayer.LastElement(), false);
        centering = false;

        if (callback != null)
            callback();
    }

    void ToggleOffscreenHills()
    {
        for (int i = 0; i < foreLayer.elements.Count; i++)
        {
            Element e = foreLayer.elements[i];

            if (e.RightEdge < leftScreenEdge || e.LeftEdge > rightScreenEdge)
            {
                ToggleHill(e);
            }
        }
    }

    void ToggleHill(Element element, bool toHigher = true)
    {
        element.transform.GetComponent<ToggleHill>().Toggle(toHigher);
    }

    float NextHillPos()
    {
        // The parity of Tiles picks the candidate. With an odd offset, the order 1 tile is used
        // only when its x exceeds 10.75; otherwise the order 3 tile is used.
        bool even = (foreLayer.Tiles % 2 == 0);
        Element e;

        if (even)
        {
            e = foreLayer.GetElementAtOrder(2);
            ToggleHill(foreLayer.GetElementAtOrder(3));
        }
        else if (foreLayer.GetElementAtOrder(1).XPos > 10.75f)
        {
            e = foreLayer.GetElementAtOrder(1);
            ToggleHill(foreLayer.GetElementAtOrder(2));
            ToggleHill(foreLayer.GetElementAtOrder(3));
        }
        else
        {
            e = foreLayer.GetElementAtOrder(3);
        }

        // Negative of the target's offset from the center x, so moving by it lands the target
        // there; for example, a target at 20 with a center at 2 gives -18.
        return -(e.XPos - foregroundCenterPos);
    }

    void MoveLayers(float multiplier)
    {
        if (parallaxLayers == null)
            return;

        for (int i = 0; i < parallaxLayers.Count; i++)
        {
            MoveLayer(multiplier, parallaxLayers[i], (i == 0));
        }
    }

    void MoveLayer(float multiplier, Layer layer, bool foreground = false)
    {
        // A positive displacement moves content rightward, so tiles are recycled from the right
        // edge to the left. Zero falls through to the other branch, which only recycles tiles
        // already past the left edge.
        if (multiplier * layer.rate > 0)
        {
            MoveLayerLeft(multiplier, layer, foreground);
        }
        else
        {
            MoveLayerRight(multiplier, layer, foreground);
        }
    }

    Element GetClosestTarget()
    {
        bool even = (foreLayer.Tiles % 2 == 0);
        int start = even ? 0 : 1;

        Element e1 = foreLayer.GetElementAtOrder(0 + start);
        Element e2 = foreLayer.GetElementAtOrder(2 + start);

        float d1 = Mathf.Abs(e1.XPos - foregroundCenterPos);
        float d2 = Mathf.Abs(e2.XPos - foregroundCenterPos);

        return (d1 < d2) ? e1 : e2;
    }

    Element GetDirectionalTarget()
    {
        bool even = (foreLayer.Tiles % 2 == 0);

        if (!even)
            return foreLayer.GetElementAtOrder(1);

        return (foreLayer.GetElementAtOrder(0).XPos < foregroundCenterPos) ? foreLayer.GetElementAtOrder(2) : foreLayer.GetElementAtOrder(0);
    }

    Element GetDirectionalTarget2()
    {
        bool even = (foreLayer.Tiles % 2 == 0);
        int start = even ? 0 : 1;

        Element target = null;
        for (int i = 0; i < foreLayer.elements.Count; i++)
        {
            Element e = foreLayer.GetElementAtOrder(i);

            if (target != null || e.RightEdge < leftScreenEdge)
            {
                e.transform.GetComponent<SpriteRenderer>().enabled = true;
                e.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            }

            if (i % 2 == start && e.LeftEdge > rightScreenEdge)
            {
                target = e;
            }
        }

        return target;
    }

    void MoveLayerRight(float multiplier, Layer layer, bool foreground = false)
    {
        // Captured once so the walk keeps the order from before any repositioning in this call,
        // even though RepositionOnRight changes Tiles.
        int firstIndex = layer.Tiles;

        for (int j = 0; j < layer.elements.Count; j++)
        {
            int i = MathExtension.Mod(j + firstIndex, layer.elements.Count);
            Element current = layer.elements[i];

            // A tile is recycled only once it is fully past the left screen edge, and it is then
            // shifted by the same step as the rest, so it stays in line with the others.
            if (current.RightEdge < leftScreenEdge)
            {
                layer.RepositionOnRight(i, rightScreenEdge);

                if (centering && foreground)
                    ToggleHill(current);
            }

            Vector3 pos = current.transform.position;
            pos.x += layer.rate * multiplier;
            current.transform.position = pos;
        }
    }

    void MoveLayerLeft(float multiplier, Layer layer, bool foreground = false)
    {
        int firstIndex = layer.Tiles;

        for (int j = layer.elements.Count - 1; j >= 0; j--)
        {
            int i = MathExtension.Mod(j + firstIndex, layer.elements.Count);
            Element current = layer.elements[i];

            if (current.LeftEdge > rightScreenEdge)
            {
                layer.RepositionOnLeft(i, leftScreenEdge);

                if (centering && foreground)
                    ToggleHill(current);
            }

            Vector3 pos = current.transform.position;
            pos.x += layer.rate * multiplier;
            current.transform.position = pos;
        }
    }

    void SetCameraBounds()
    {
        Camera c = Camera.main;
        float aspectRatio = (float)Screen.width / Screen.height;
        // Half of the visible width: orthographic size 5 at 1920x1080 gives 8.89, so a camera at x
        // 0 yields edges at -8.89 and 8.89. The edges are measured once, so later camera or
        // resolution changes are not picked up.
        float cameraWidth = (c.orthographicSize * aspectRatio);
        leftScreenEdge = (c.transform.position.x - cameraWidth);
        rightScreenEdge = (c.transform.position.x + cameraWidth);
    }

    public void Scroll(bool right)
    {
        scroll = true;
        speed = right ? -1 : 1;
    }

    public void Stop()
    {
        scroll = false;
    }
}
