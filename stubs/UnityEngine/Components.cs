// Stands in for the Unity engine (no registry serves it): colliders, rigidbody and animator, without physics or animation.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        private int movedInFrame = -1;

        /// <summary>Moves x and z by speed × deltaTime; only the first call of a frame counts. No ground, so no gravity.</summary>
        public void SimpleMove(Vector3 speed)
        {
            if (movedInFrame == Time.frameCount)
                return;
            movedInFrame = Time.frameCount;
            transform.position = transform.position + new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
        }
    }

    public class Collision
    {
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }

        public GameObject gameObject { get; }
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force / mass;
    }

    public class Animator : Component
    {
        private Dictionary<string, object> values = new Dictionary<string, object>();

        public IReadOnlyDictionary<string, object> parameters => values;

        public void SetBool(string name, bool value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out var value) && (bool)value;
        public float GetFloat(string name) => values.TryGetValue(name, out var value) ? (float)value : 0;

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (Animator)base.CopyTo(owner);
            copy.values = new Dictionary<string, object>(values);
            return copy;
        }
    }
}
