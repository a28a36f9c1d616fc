// Stand-in for the engine's camera, renderers, assets, animation and audio: plain holders, no
// rendering and no sound; AudioSource prints what it plays.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Camera()
        {
            if (main == null)
            {
                main = this;
            }
        }

        /// <summary>The first camera created; EngineLoop.Reset clears it.</summary>
        public static Camera main { get; internal set; }

        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float aspect { get { return Screen.width / (float)Screen.height; } }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;

        /// <summary>
        /// The body is empty, so the texture is dropped. Unity sets it on the material's named
        /// property.
        /// </summary>
        public void SetTexture(string name, Texture value)
        {
        }
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
    }

    public class LineRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;

        /// <summary>
        /// Does nothing here. Unity's TrailRenderer.Clear removes all points of the trail.
        /// </summary>
        public void Clear()
        {
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.GetValueOrDefault(name);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;

        /// <summary>Prints the clip and how loud it plays (source volume times volumeScale).</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            string clipName = clip == null ? "null" : clip.name;
            Console.WriteLine("sound: " + clipName + " volume " + (volume * volumeScale).ToString(CultureInfo.InvariantCulture));
        }
    }
}
