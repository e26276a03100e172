// Stand-in for the Unity engine (no rendering, physics or sound): renderers, 2D bodies and
// joints, particles and audio hold what they are told; nothing is drawn, simulated or heard.

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material material { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public enum ForceMode2D
    {
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; }

        public Vector2 velocity { get; set; }

        public float drag { get; set; }

        public float angularDrag { get; set; }

        // No simulation: the impulse only changes the velocity.
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force;
        }
    }

    public class FixedJoint2D : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        private Transform[] planes = new Transform[6];

        public CollisionModule collision => new CollisionModule(this);

        public struct CollisionModule
        {
            private readonly ParticleSystem system;

            internal CollisionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public void SetPlane(int index, Transform transform) => system.planes[index] = transform;

            public Transform GetPlane(int index) => system.planes[index];
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public void Play() { }

        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour
    {
    }
}
