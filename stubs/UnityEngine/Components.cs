// A plain stand-in for the Unity engine, which is not rebuilt here: camera, sprites, sound,
// animation and the attributes the scripts use. Nothing is drawn and nothing is heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Orthographic, size 5.
    /// </summary>
    public class Camera : Behaviour
    {
        const float size = 5f;

        public static Camera main => Host.Live<Camera>().FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float x = (position.x / Screen.width * 2f - 1f) * size * Screen.width / Screen.height;
            float y = (position.y / Screen.height * 2f - 1f) * size;
            return new Vector3(eye.x + x, eye.y + y, eye.z + position.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// A named blank placeholder for the art.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Silent: there is no sound device.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// The clips are assets, so the host names in clipEvents the method that ends each state's
    /// clip; an enabled animator calls it once its state has played for the clip length.
    /// </summary>
    public class Animator : Behaviour
    {
        public static readonly Dictionary<string, string> clipEvents = new Dictionary<string, string>();

        const float clipLength = 0.5f;
        float playedAt;
        bool ended;

        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
            playedAt = Time.time;
            ended = false;
        }

        internal void Step()
        {
            if (enabled && !ended && state != null && Time.Reached(playedAt + clipLength) && clipEvents.TryGetValue(state, out string method))
            {
                ended = true;
                Host.Send(gameObject, method);
            }
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
