// Stand-in for Unity's engine (UnityEngine): camera, screen, gizmos, audio, animation, sprites,
// 2D colliders, assets, Resources and PlayerPrefs, used so the game's scripts run outside Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public class Camera : Behaviour
{
    public Color backgroundColor;
    public int cullingMask = -1;

    // The first live camera tagged "MainCamera", else the first live camera.
    public static Camera main => EngineHost.SceneObjects.SelectMany(g => g.comps).OfType<Camera>().Where(c => c.on)
        .OrderBy(c => c.tag != "MainCamera").FirstOrDefault();
    public static Camera current => main;

    // A 640x960 screen, 100 pixels a unit, centred on the camera; z is the distance ahead.
    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        var c = transform.position;
        return new Vector3(c.x + (p.x - 320) / 100, c.y + (p.y - 480) / 100, c.z + p.z);
    }
}

public static class Screen
{
    public static int width => 640;
    public static int height => 960;
}

public static class Gizmos
{
    public static Color color = Color.white;
    // Stand-in only: every line drawn, for the host to read.
    public static List<(Vector3 from, Vector3 to, Color color)> Lines = new List<(Vector3, Vector3, Color)>();
    public static void DrawLine(Vector3 from, Vector3 to) => Lines.Add((from, to, color));
}

public class AudioClip : Object
{
    public AudioClip(string name) { this.name = name; }
}

// Each clip counts as 1 s long (50 frames). Nothing plays by itself on load.
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool playOnAwake = true;
    int frames;
    public bool isPlaying => frames > 0;
    public void Play()
    {
        if (clip == null) return;
        Debug.Log("[Audio] " + clip.name);
        frames = 50;
    }
    public void PlayOneShot(AudioClip c)
    {
        if (c != null) Debug.Log("[Audio] " + c.name);
    }
    internal override void Tick() { if (frames > 0) frames--; }
}

public struct AnimatorStateInfo
{
    public float normalizedTime { get; internal set; }
    public float length { get; internal set; }
}

// One state at a time; its time grows each frame while the Animator is enabled and active.
public class Animator : Behaviour
{
    // Stand-in only: the length of every state, in seconds.
    public float StateLength = 1;
    float seconds;
    Dictionary<string, int> ints = new Dictionary<string, int>();
    // Stand-in only: the state last asked for by Play.
    public string CurrentState { get; private set; } = "";
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
        new AnimatorStateInfo { normalizedTime = seconds / StateLength, length = StateLength };
    public void SetInteger(string name, int value) => ints[name] = value;
    public void Play(string stateName) { CurrentState = stateName; seconds = 0; }
    internal override void Tick() => seconds += Time.deltaTime;
}

public class Sprite : Object
{
    // Stand-in only: the size, in units for a SpriteRenderer and in pixels for an Image.
    public float width, height;
    public Sprite(string name, float width = 1, float height = 1) { this.name = name; this.width = width; this.height = height; }
}

public class SpriteRenderer : Behaviour
{
    public Sprite sprite;
    public Color color = Color.white;
    // The sprite's size times the object's scale; empty without a sprite.
    public Bounds bounds => new Bounds(transform.position, sprite == null ? Vector3.zero :
        new Vector3(sprite.width * Math.Abs(transform.localScale.x), sprite.height * Math.Abs(transform.localScale.y), 0));
}

// Stand-in only: a collider is a circle of the given radius around its object.
public class Collider2D : Behaviour
{
    public float radius = 0.5f;
}
public class CircleCollider2D : Collider2D { }

// Only the size of a UI element.
public class RectTransform
{
    public Vector2 sizeDelta;
}

public class TextAsset : Object
{
    public string text { get; }
    public TextAsset(string text) { this.text = text; }
}

public class Texture2D : Object
{
    public int width, height;
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
    public void ReadPixels(Rect source, int destX, int destY) { }
    public void Apply() { }
    // Only a PNG signature: something for an upload to carry.
    public byte[] EncodeToPNG() => new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 };
}

public class WWWForm
{
    // The form's bytes: each value and file's contents, as they were added.
    public byte[] data = new byte[0];
    public void AddField(string fieldName, string value) => data = data.Concat(System.Text.Encoding.UTF8.GetBytes(value)).ToArray();
    public void AddBinaryData(string fieldName, byte[] contents, string fileName) => data = data.Concat(contents).ToArray();
}

public static class Resources
{
    internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

    // A file under Resources/ with that path and any ending; the same object on each load.
    public static Object Load(string path)
    {
        if (cache.TryGetValue(path, out var hit)) return hit;
        var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
        var name = Path.GetFileName(path);
        var file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name) : null;
        return cache[path] = Path.GetExtension(file) switch
        {
            ".xml" or ".txt" => new TextAsset(File.ReadAllText(file)) { name = name },
            ".prefab" => GameObject.CreateAsset(name),
            ".wav" => new AudioClip(name),
            ".png" => new Sprite(name),
            _ => null,
        };
    }
    public static T Load<T>(string path) where T : Object => Load(path) as T;
}

public static class PlayerPrefs
{
    static Dictionary<string, object> values = new Dictionary<string, object>();
    static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    public static void SetInt(string key, int value) => values[key] = value;
    public static void SetString(string key, string value) => values[key] = value;
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static void DeleteAll() => values.Clear();
}
