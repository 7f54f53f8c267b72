// Stands in for the Unity engine (not a rebuilt Unity): the 2D bodies and colliders the scripts use.
// The engine's step that moves them is Engine.Step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float rotation;
        public float angularVelocity;
        public float gravityScale = 1f;
        public bool freezeRotation;
        public bool isKinematic;
    }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;

        // The body on this object or on its nearest parent.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        // Half the size of the box around the shape.
        internal abstract Vector2 extents { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 extents => size / 2f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 extents => new Vector2(radius, radius);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            foreach (var pair in new[] { (layer1, layer2), (layer2, layer1) })
                if (ignore) ignored.Add(pair); else ignored.Remove(pair);
        }
    }

    public static class LayerMask
    {
        // The layer names the host sets, as the project's tag manager would; -1 when unknown.
        public static int NameToLayer(string layerName) => Array.IndexOf(Engine.Layers, layerName);
    }
}
