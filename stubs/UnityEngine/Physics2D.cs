// A stand-in for the Unity engine's 2D physics, not Unity: box colliders only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum RigidbodyType2D { Dynamic, Kinematic }

public class Rigidbody2D : Component
{
    public RigidbodyType2D bodyType;
    public Vector2 velocity;
    public float mass = 1, gravityScale = 1;

    public void AddForce(Vector2 force) => velocity += force * (Time.deltaTime / mass);
}

public abstract class Collider2D : Component
{
    public bool isTrigger;

    internal abstract Vector2 extents { get; }
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new(1, 1);

    internal override Vector2 extents => size * 0.5f;
}

public struct LayerMask
{
    int mask;

    public static implicit operator int(LayerMask layerMask) => layerMask.mask;

    public static implicit operator LayerMask(int intVal) => new() { mask = intVal };

    public static int NameToLayer(string layerName) => Host.layers.IndexOf(layerName);

    public static int GetMask(params string[] layerNames) => layerNames.Sum(name => 1 << NameToLayer(name));
}

public static class Physics2D
{
    static HashSet<(Collider2D, Collider2D)> touching = new();

    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
        Host.Live<Collider2D>().FirstOrDefault(box => (layerMask & 1 << box.gameObject.layer) != 0 && Outside(box, point) <= radius);

    // How far the point lies outside the box
    static float Outside(Collider2D box, Vector2 point)
    {
        Vector2 apart = (Vector3)point - box.transform.position;
        float x = Math.Max(Math.Abs(apart.x) - box.extents.x, 0), y = Math.Max(Math.Abs(apart.y) - box.extents.y, 0);
        return MathF.Sqrt(x * x + y * y);
    }

    static bool Overlap(Collider2D one, Collider2D other)
    {
        Vector2 apart = one.transform.position - other.transform.position;
        return Math.Abs(apart.x) < one.extents.x + other.extents.x && Math.Abs(apart.y) < one.extents.y + other.extents.y;
    }

    internal static void Step()
    {
        var colliders = Host.Live<Collider2D>();
        // Only dynamic bodies move here; Unity also moves kinematic bodies by their velocity.
        foreach (var body in Host.Live<Rigidbody2D>().Where(body => body.bodyType == RigidbodyType2D.Dynamic))
        {
            var own = body.GetComponent<Collider2D>();
            body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
            body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            // Contacts are resolved only by lifting a falling body onto a solid's top, whereas
            // Unity's solver separates bodies in every direction.
            foreach (var solid in colliders.Where(solid => solid != own && !solid.isTrigger && body.velocity.y <= 0 && Overlap(own, solid)))
            {
                // Comes to rest on top of it
                body.transform.position += new Vector3(0, solid.transform.position.y + solid.extents.y + own.extents.y - body.transform.position.y);
                body.velocity.y = 0;
            }
        }
        HashSet<(Collider2D, Collider2D)> now = new();
        foreach (var (one, other) in colliders.SelectMany((one, i) => colliders.Skip(i + 1).Select(other => (one, other))))
        {
            if ((one.isTrigger || other.isTrigger) && Overlap(one, other) && now.Add((one, other)) && !touching.Contains((one, other)))
            {
                one.gameObject.SendMessage("OnTriggerEnter2D", other);
                other.gameObject.SendMessage("OnTriggerEnter2D", one);
            }
        }
        touching = now;
    }
}
