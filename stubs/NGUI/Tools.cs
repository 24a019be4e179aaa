// NGUI stand-in: NGUITools, NGUIMath, NGUIDebug and Localization.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Static helpers play a clip through the scene's AudioListener, parent new objects under a given
/// one, search up the transform chain for a component and strip colour codes. NGUIMath steps
/// springs one millisecond at a time and works out how far a rectangle must move to fit inside an
/// area. Localization is a scene singleton that fills a key-to-text dictionary from a language text
/// asset and remembers the chosen language in PlayerPrefs.
/// </summary>
public static class NGUITools
{
    static AudioListener mListener;

    /// <summary>
    /// Kept only in memory in this stub, whereas NGUI's soundVolume reads and writes the "Sound"
    /// value in PlayerPrefs.
    /// </summary>
    public static float soundVolume { get; set; } = 1f;

    public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
    public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }

    /// <summary>Plays a clip through the scene's audio listener (state only).</summary>
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        volume *= soundVolume;
        if (clip == null || volume <= 0.01f) return null;
        if (mListener == null) mListener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
        // With no AudioListener in the scene this stub gives up and returns null, whereas NGUI
        // adds a listener to the main camera and plays the clip there.
        if (mListener == null) return null;
        AudioSource source = mListener.GetComponent<AudioSource>();
        if (source == null) source = mListener.gameObject.AddComponent<AudioSource>();
        source.pitch = pitch;
        source.PlayOneShot(clip, volume);
        return source;
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null) Reparent(go, parent);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null) Reparent(go, parent);
        return go;
    }

    /// <summary>Puts go under parent at its origin, unrotated and unscaled, on the parent's layer.</summary>
    static void Reparent(GameObject go, GameObject parent)
    {
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component { return trans == null ? null : FindInParents<T>(trans.gameObject); }

    public static void SetActiveSelf(GameObject go, bool state) { if (go != null && go.activeSelf != state) go.SetActive(state); }

    /// <summary>The text without NGUI's [rrggbb] and [-] colour codes.</summary>
    public static string StripSymbols(string text)
    {
        if (text == null) return null;
        StringBuilder sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '[')
            {
                if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { i += 2; continue; }
                if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6)) { i += 7; continue; }
            }
            sb.Append(c);
        }
        return sb.ToString();
    }

    static bool IsHex(string s, int start, int count)
    {
        for (int i = start; i < start + count; i++) if (!System.Uri.IsHexDigit(s[i])) return false;
        return true;
    }
}

public static class NGUIMath
{
    /// <summary>The factor that moves a spring of that strength over deltaTime.</summary>
    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        deltaTime = 0.001f * strength;
        float cumulative = 0f;
        for (int i = 0; i < ms; ++i) cumulative = Mathf.Lerp(cumulative, 1f, deltaTime);
        return cumulative;
    }

    public static float SpringLerp(float from, float to, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        deltaTime = 0.001f * strength;
        for (int i = 0; i < ms; ++i) from = Mathf.Lerp(from, to, deltaTime);
        return from;
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime) { return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime)); }

    /// <summary>Slows the velocity down and returns the distance travelled over deltaTime.</summary>
    public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        float dampeningFactor = 1f - strength * 0.001f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        Vector3 offset = Vector3.zero;
        for (int i = 0; i < ms; ++i)
        {
            offset += velocity * 0.06f;
            velocity *= dampeningFactor;
        }
        return offset;
    }

    public static Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
    {
        Vector3 v = velocity;
        Vector3 offset = SpringDampen(ref v, strength, deltaTime);
        velocity = v;
        return offset;
    }

    /// <summary>How far a rectangle must move to sit inside an area (centred where it is larger).</summary>
    public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
    {
        Vector2 offset = Vector2.zero;
        float contentX = maxRect.x - minRect.x;
        float contentY = maxRect.y - minRect.y;
        float areaX = maxArea.x - minArea.x;
        float areaY = maxArea.y - minArea.y;
        if (contentX > areaX) { float diff = contentX - areaX; minArea.x -= diff; maxArea.x += diff; }
        if (contentY > areaY) { float diff = contentY - areaY; minArea.y -= diff; maxArea.y += diff; }
        if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
        if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
        if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
        if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
        return offset;
    }

    /// <summary>Bounds of the widgets under a transform, in that transform's space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

    /// <summary>Bounds of the widgets under child, in root's space. Each widget spans its relative size from its pivot.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
        Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        Matrix4x4 toRoot = root.worldToLocalMatrix;
        foreach (UIWidget w in widgets)
        {
            Vector2 size = w.relativeSize;
            Vector2 offset = w.pivotOffset;
            float x = (offset.x + 0.5f) * size.x;
            float y = (offset.y - 0.5f) * size.y;
            size *= 0.5f;
            Transform wt = w.cachedTransform;
            foreach (Vector3 corner in new[] { new Vector3(x - size.x, y - size.y, 0f), new Vector3(x - size.x, y + size.y, 0f), new Vector3(x + size.x, y + size.y, 0f), new Vector3(x + size.x, y - size.y, 0f) })
            {
                Vector3 v = toRoot.MultiplyPoint3x4(wt.TransformPoint(corner));
                vMax = Vector3.Max(v, vMax);
                vMin = Vector3.Min(v, vMin);
            }
        }
        Bounds b = new Bounds(vMin, Vector3.zero);
        b.Encapsulate(vMax);
        return b;
    }
}

public static class NGUIDebug
{
    /// <summary>
    /// Only writes to Unity's console here, whereas NGUI's NGUIDebug.Log shows the recent lines on
    /// screen while the game is playing.
    /// </summary>
    public static void Log(string text) { Debug.Log(text); }
}

/// <summary>
/// Text by key in the current language. Setting currentLanguage reads the text asset of that name
/// from the resources: one "key = value" pair a line ("//" starts a comment line).
/// </summary>
[AddComponentMenu("NGUI/Internal/Localization")]
public class Localization : MonoBehaviour
{
    static Localization mInst;

    public string startingLanguage = "English";
    public TextAsset[] languages;

    readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    string mLanguage;

    public static Localization instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = Object.FindObjectOfType(typeof(Localization)) as Localization;
                if (mInst == null)
                {
                    GameObject go = new GameObject("_Localization");
                    DontDestroyOnLoad(go);
                    mInst = go.AddComponent<Localization>();
                }
            }
            return mInst;
        }
    }

    public string currentLanguage
    {
        get { return mLanguage; }
        set
        {
            if (mLanguage == value) return;
            TextAsset asset = null;
            if (languages != null)
                foreach (TextAsset t in languages) if (t != null && t.name == value) asset = t;
            if (asset == null) asset = Resources.Load(value, typeof(TextAsset)) as TextAsset;
            if (asset == null) { Debug.LogError("Language '" + value + "' not found"); return; }
            Load(asset);
            PlayerPrefs.SetString("Language", value);
        }
    }

    void Awake()
    {
        if (mInst == null)
        {
            mInst = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (mInst != this) Destroy(gameObject);
    }

    void Start()
    {
        if (string.IsNullOrEmpty(mLanguage) && !string.IsNullOrEmpty(startingLanguage)) currentLanguage = PlayerPrefs.GetString("Language", startingLanguage);
    }

    void OnDestroy() { if (mInst == this) mInst = null; }

    public void Load(TextAsset asset)
    {
        mLanguage = asset.name;
        mDictionary.Clear();
        foreach (string raw in asset.text.Split('\n'))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("//")) continue;
            int eq = line.IndexOf('=');
            if (eq <= 0) continue;
            mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
    }

    /// <summary>The text of a key, or the key itself when the language has none.</summary>
    public string Get(string key)
    {
        string val;
        return mDictionary.TryGetValue(key, out val) ? val : key;
    }
}
