// Small helpers the scene builders use to make objects and wire their fields, as a scene file would.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    static class Build
    {
        /// <summary>
        /// Sets the parent before the position, so x and y are local to the parent (or world
        /// coordinates when there is none); the active flag is applied last.
        /// </summary>
        public static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(x, y, 0f);
            go.SetActive(active);
            return go;
        }

        public static GameObject Ui(string name, GameObject parent, bool active = true)
        {
            // The RectTransform is given to the constructor, so the object has it from the start
            // and UI components added later find it; no position is set.
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.parent = parent.transform;
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

        /// <summary>Sets a serialized field that is private, as the editor does.</summary>
        public static void Set(object target, string field, object value)
        {
            // Looks up an instance field by its exact name, public or not, on the target's runtime
            // type; reflection does not find private fields declared only on a base class, so
            // those must be set through the declaring type.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        public static Text Label(GameObject parent, string name, string text = "", bool active = true)
        {
            // The Text object is created under parent, and its text is filled in after the
            // component is added.
            Text t = Ui(name, parent, active).Add<Text>();
            t.text = text;
            return t;
        }

        /// <summary>
        /// Reuses an Animator that is already there, so calling this twice on one object, as
        /// Prefabs.Cart does for its coins, still leaves one Animator.
        /// </summary>
        public static Animator Anim(GameObject go) { return go.GetComponent<Animator>() ?? go.Add<Animator>(); }

        public static SpriteRenderer Sprite(GameObject go, string sprite, float width = 1f, float height = 1f)
        {
            SpriteRenderer r = go.Add<SpriteRenderer>();
            // The sprite carries only a name and a size, so each renderer shows a blank sprite of
            // the given width and height.
            r.sprite = new Sprite(sprite, new Vector2(width, height));
            return r;
        }

        public static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }

        public static ParticleSystem Particles(GameObject parent, string name, bool active = true)
        {
            // Particles sit on their own child object at the parent's origin, so they can be
            // switched on and off without touching the parent.
            return Obj(name, parent, 0, 0, active).Add<ParticleSystem>();
        }

        public static Collider Collider(GameObject go, float width, float height)
        {
            Collider c = go.Add<Collider>();
            // Colliders are flat boxes of the given width and height, always 1 deep.
            c.size = new Vector3(width, height, 1f);
            return c;
        }

        /// <summary>Eases from 0 to 1 over 0..1 and holds 1 after, so loops waiting on it end.</summary>
        public static AnimationCurve Ease() { return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)); }

        public static AnimationCurve Line(float t0, float v0, float t1, float v1)
        {
            // Both keys get the same tangent as the line between them, so the curve is straight:
            // Line(0, 0, 2, 4) has slope 2 and reads 2 at t = 1.
            float slope = (v1 - v0) / (t1 - t0);
            return new AnimationCurve(new Keyframe(t0, v0, slope, slope), new Keyframe(t1, v1, slope, slope));
        }

        public static T[] Many<T>(int count, Func<int, T> make)
        {
            var items = new T[count];
            // make is called with each index from 0 to count - 1 in order, so builders can place
            // items by index.
            for (int i = 0; i < count; i++) items[i] = make(i);
            return items;
        }
    }
}
