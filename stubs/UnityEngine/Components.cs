// Stand-in for the small Unity components and assets the game names: ParticleSystem, Rigidbody2D, Collision2D, AudioClip, TextAsset.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public Color startColor = Color.white;
    }

    /// <summary>No physics: a body only keeps its velocity; the host brings it to rest by zeroing it.</summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    /// <summary>A contact that the host delivers with SendMessage("OnCollisionEnter2D", collision).</summary>
    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts = new ContactPoint2D[0];
    }

    public sealed class AudioClip : Object { }

    public class TextAsset : Object { }
}
