// Stand-in for the small Unity components and assets the game names: ParticleSystem, Rigidbody2D, Collision2D, AudioClip, TextAsset.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>No physics: a body only keeps its velocity; the host brings it to rest by zeroing it.</summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    /// <summary>A contact that the host delivers with SendMessage("OnCollisionEnter2D", collision).</summary>
    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts = new ContactPoint2D[0];
        public Vector2 relativeVelocity;

        public Transform transform { get { return gameObject == null ? null : gameObject.transform; } }
    }

    public sealed class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset() { text = ""; }
        public TextAsset(string text) { this.text = text; }

        public string text { get; set; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }
}
