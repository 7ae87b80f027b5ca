// Stand-in for Unity's rendering, animation and physics components (Unity is a host program, not rebuilt):
// they keep the values the scripts set; nothing is drawn, played or simulated.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Texture
    {
        readonly int width;
        readonly int height;
        readonly byte[] pixels;

        /// <summary>
        /// format and mipmap are ignored; every pixel is always 3 bytes.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        // no renderer: the screen reads black
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Array.Clear(pixels);
        }

        /// <summary>
        /// Empty; Unity uploads the pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time;
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                // Any name gets a new state; Unity returns null for a clip it does not have.
                if (!states.TryGetValue(name, out state))
                    states[name] = state = new AnimationState();
                return state;
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 position;
        public Vector3 velocity;
    }

    public class Camera : Behaviour
    {
        public float near = 0.3f;
        public float fieldOfView = 60;
    }
}
