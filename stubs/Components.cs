// Stand-in for the Unity engine's built-in components and services that the game's scripts call:
// camera, sprites and textures (real pixel arrays, nothing drawn), a small 2D physics step with no
// collision detection, audio clips, animators, logging, player prefs kept in memory, the movie
// player (no video device), the social platform (nobody signed in) and the inspector attributes.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// A 1920 by 1080 screen at 100 pixels a world unit, its centre at the camera.
    /// </summary>
    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - 960) / 100, eye.y + (position.y - 540) / 100, eye.z + position.z);
        }
    }

    public class Texture2D : Object
    {
        Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        /// <summary>
        /// Rows from the bottom.
        /// </summary>
        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            pixels = (Color[])colors.Clone();
        }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            return true;
        }

        /// <summary>
        /// Would upload the pixels to the graphics card; there is none here.
        /// </summary>
        public void Apply(bool updateMipmaps)
        {
        }

        internal override Object Copy(Dictionary<Object, Object> map)
        {
            Texture2D copy = (Texture2D)base.Copy(map);
            copy.pixels = GetPixels();
            return copy;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
        public Color color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Moved by Engine.Frame once a frame: gravity and forces change the velocity, drag slows it,
    /// the velocity moves the transform, and torque turns it.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        public float drag;
        public float angularDrag = 0.05f;
        Vector2 force;
        float torque, angularVelocity;

        public void AddForce(Vector2 force)
        {
            this.force += force;
        }

        public void AddTorque(float torque)
        {
            this.torque += torque;
        }

        internal void Step(float dt)
        {
            velocity += (new Vector2(0, -9.81f) * gravityScale + force / mass) * dt;
            velocity *= 1 / (1 + drag * dt);
            angularVelocity = (angularVelocity + torque / mass * dt) / (1 + angularDrag * dt);
            transform.position += (Vector3)(velocity * dt);
            transform.Rotate(0, 0, angularVelocity * dt);
            force = Vector2.zero;
            torque = 0;
        }
    }

    public class Collider2D : Component
    {
        public PhysicsMaterial2D sharedMaterial;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class PhysicsMaterial2D : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Animator : Component
    {
        public void Play(string stateName)
        {
            Debug.Log("Animator on " + gameObject.name + " plays " + stateName);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }

    public enum FullScreenMovieControlMode
    {
        CancelOnInput
    }

    public enum FullScreenMovieScalingMode
    {
        AspectFill
    }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Movie " + path + " plays full screen (no video device here)");
        }
    }

    /// <summary>
    /// Nobody is signed in on this machine, so sign-in and score reports answer false.
    /// </summary>
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Leaderboard " + board + ": score " + score + " not reported, nobody is signed in");
            callback(false);
        }

        class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Sign-in attempt: nobody is signed in on this machine");
                callback(false);
            }
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}
