// Stand-in for the Unity engine, not the engine: the components that the game's scripts use.
// No physics, no rendering and no animation clips: bodies keep the velocity that scripts set, and
// an Animator only keeps its parameters.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        // A force on a body of mass 1 over one fixed step.
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public class Collider2D : Component { }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Animator : Component
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        internal override Object Copy()
        {
            var copy = (Animator)base.Copy();
            copy.parameters = new Dictionary<string, bool>(parameters);
            return copy;
        }

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && value;
        public void SetTrigger(string name) => SetBool(name, true);
        public void ResetTrigger(string name) => SetBool(name, false);

        // No clips play, so every state lasts 0 s.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
    }

    // Art is not loaded: a sprite is a blank placeholder with a name.
    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public RectTransform rectTransform => (RectTransform)transform;
    }
}
