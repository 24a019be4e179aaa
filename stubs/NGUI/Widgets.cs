// NGUI stand-in: widgets (labels, sprites, textures), atlases, fonts, panels and draw calls. Nothing
// is drawn: every widget keeps the colour, alpha, depth, sprite name and text that are set on it.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Widgets keep their state in serialized fields and expose it through plain properties. A label
/// measures its text by counting characters, and a sprite looks up its rectangle by name in an
/// atlas, which can forward to a replacement atlas. Width and height are read from and written to
/// the local scale. A panel passes its clip rectangle, less the softness, to NGUIMath.ConstrainRect
/// to keep content inside the clip area.
/// </summary>
public abstract class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Material mMat;
    [SerializeField] protected Texture mTex;
    [SerializeField] Color mColor = Color.white;
    [SerializeField] Pivot mPivot = Pivot.Center;
    [SerializeField] int mDepth = 0;

    Transform mTrans;

    public Color color
    {
        get { return mColor; }
        // Colours compare approximately (as in Unity): a near-equal colour leaves the old one.
        set { if (mColor != value) mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; color = c; }
    }

    /// <summary>The game's own addition: TweenAlpha sets the alpha through this.</summary>
    public void UpdateAlpha(float value) { alpha = value; }

    /// <summary>
    /// In this stub this is only the widget's own alpha, whereas NGUI multiplies it by the alpha of
    /// the widget's panel.
    /// </summary>
    public float finalAlpha { get { return mColor.a; } }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    public Vector2 pivotOffset
    {
        get
        {
            Vector2 v = Vector2.zero;
            if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom) v.x = -0.5f;
            else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) v.x = -1f;
            if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right) v.y = 0.5f;
            else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) v.y = 1f;
            return v;
        }
    }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public virtual Material material { get { return mMat; } set { mMat = value; } }
    public virtual Texture mainTexture { get { return mTex != null ? mTex : (mMat != null ? mMat.mainTexture : null); } set { mTex = value; } }

    public virtual bool keepMaterial { get { return false; } }
    public virtual bool pixelPerfectAfterResize { get { return false; } }

    /// <summary>The widget's size in its own units (its local scale, as NGUI 2 keeps it).</summary>
    public virtual Vector2 relativeSize { get { return Vector2.one; } }

    public virtual Vector4 border { get { return Vector4.zero; } }

    public int width { get { return Mathf.RoundToInt(cachedTransform.localScale.x); } set { Vector3 s = cachedTransform.localScale; s.x = value; cachedTransform.localScale = s; } }
    public int height { get { return Mathf.RoundToInt(cachedTransform.localScale.y); } set { Vector3 s = cachedTransform.localScale; s.y = value; cachedTransform.localScale = s; } }

    /// <summary>
    /// Does nothing here, whereas NGUI's widget rounds its local position and scale to whole
    /// pixels.
    /// </summary>
    public virtual void MakePixelPerfect() { }
}

[AddComponentMenu("NGUI/UI/Label")]
public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    [SerializeField] UIFont mFont;
    [SerializeField] string mText = "";
    [SerializeField] int mMaxLineWidth = 0;
    [SerializeField] int mMaxLineHeight = 0;
    [SerializeField] bool mEncoding = true;
    [SerializeField] int mMaxLineCount = 0;
    [SerializeField] bool mPassword = false;
    [SerializeField] bool mShowLastChar = false;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] float mLineWidth = 0;
    [SerializeField] bool mMultiline = true;
    [SerializeField] bool mShrinkToFit = false;

    public UIFont font { get { return mFont; } set { mFont = value; } }

    /// <summary>The project's addition: the font's size in pixels.</summary>
    public int mFontSize { get { return mFont != null ? mFont.size : 16; } }

    public string text
    {
        get { return mText; }
        set
        {
            string v = value ?? "";
            mText = v;
        }
    }

    public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }
    public int lineWidth { get { return mMaxLineWidth; } set { mMaxLineWidth = value; } }
    public int lineHeight { get { return mMaxLineHeight; } set { mMaxLineHeight = value; } }
    public bool multiLine { get { return mMultiline; } set { mMultiline = value; } }
    public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; } }
    public bool password { get { return mPassword; } set { mPassword = value; } }
    public bool showLastPasswordChar { get { return mShowLastChar; } set { mShowLastChar = value; } }
    public bool shrinkToFit { get { return mShrinkToFit; } set { mShrinkToFit = value; } }
    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
    public Vector2 effectDistance { get; set; } = Vector2.one;
    public float spacingX { get; set; }
    public float spacingY { get; set; }

    /// <summary>The text as shown: with colour codes stripped when encoding is on.</summary>
    public string processedText { get { return mEncoding ? NGUITools.StripSymbols(mText) : mText; } }

    public override Material material { get { return mFont != null ? mFont.material : base.material; } set { base.material = value; } }

    /// <summary>Size in characters and lines, as the font would measure it with one unit per character.</summary>
    public override Vector2 relativeSize
    {
        get
        {
            string[] lines = processedText.Split('\n');
            int longest = 0;
            foreach (string l in lines) longest = Mathf.Max(longest, l.Length);
            return new Vector2(Mathf.Max(1, longest), lines.Length);
        }
    }

    /// <summary>
    /// Leaves the scale untouched, whereas NGUI sizes the label to its font.
    /// </summary>
    public override void MakePixelPerfect() { }

    public void UpdateNGUIText() { }
}

[AddComponentMenu("NGUI/UI/Sprite")]
public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = "";
    [SerializeField] bool mFillCenter = true;
    [SerializeField] Type mType = Type.Simple;
    [SerializeField] FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] float mFillAmount = 1.0f;
    [SerializeField] bool mInvert = false;

    public virtual Type type { get { return mType; } set { mType = value; } }
    /// <summary>A destroyed atlas already equals null, so setting null leaves it in place.</summary>
    public UIAtlas atlas { get { return mAtlas; } set { if (mAtlas != value) mAtlas = value; } }

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            string v = value ?? "";
            mSpriteName = v;
        }
    }

    public bool isValid { get { return GetAtlasSprite() != null; } }
    public UIAtlas.Sprite sprite { get { return GetAtlasSprite(); } }
    public bool fillCenter { get { return mFillCenter; } set { mFillCenter = value; } }
    public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
    public bool invert { get { return mInvert; } set { mInvert = value; } }
    public Flip flip { get; set; }

    public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : base.material; } set { base.material = value; } }

    public UIAtlas.Sprite GetAtlasSprite() { return mAtlas == null ? null : mAtlas.GetSprite(mSpriteName); }

    /// <summary>
    /// Leaves the scale untouched, whereas NGUI sizes the sprite to its pixel size in the atlas.
    /// </summary>
    public override void MakePixelPerfect() { }
}

[AddComponentMenu("NGUI/UI/Sprite (Sliced)")]
public class UISlicedSprite : UISprite
{
    public override Type type { get { return Type.Sliced; } set { } }
}

[AddComponentMenu("NGUI/UI/Sprite (Filled)")]
public class UIFilledSprite : UISprite
{
    public override Type type { get { return Type.Filled; } set { } }
}

[AddComponentMenu("NGUI/UI/Texture")]
public class UITexture : UIWidget
{
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
    [SerializeField] Shader mShader;

    public Rect uvRect { get { return mRect; } set { mRect = value; } }

    Vector2[] mUVs = { new Vector2(1f, 1f), new Vector2(1f, 0f), new Vector2(0f, 0f), new Vector2(0f, 1f) };

    /// <summary>The project's addition: the texture coordinates of the four corners.</summary>
    public void ChangeUVS(Vector2 rightTop, Vector2 rightBottom, Vector2 leftBottom, Vector2 leftTop)
    {
        mUVs = new[] { rightTop, rightBottom, leftBottom, leftTop };
    }
    public Shader shader { get { return mShader; } set { mShader = value; } }

    public override void MakePixelPerfect()
    {
        Texture tex = mainTexture;
        if (tex == null) return;
        Vector3 scale = cachedTransform.localScale;
        scale.x = tex.width * uvRect.width;
        scale.y = tex.height * uvRect.height;
        scale.z = 1f;
        cachedTransform.localScale = scale;
    }
}

/// <summary>A sprite sheet: named sprites with their rectangles on one texture.</summary>
[AddComponentMenu("NGUI/UI/Atlas")]
public class UIAtlas : MonoBehaviour
{
    public enum Coordinates { Pixels, TexCoords }

    [System.Serializable]
    public class Sprite
    {
        public string name = "Unity Bug";
        public Rect outer = new Rect(0f, 0f, 1f, 1f);
        public Rect inner = new Rect(0f, 0f, 1f, 1f);
        public bool rotated = false;
        public float paddingLeft = 0f;
        public float paddingRight = 0f;
        public float paddingTop = 0f;
        public float paddingBottom = 0f;

        public bool hasPadding { get { return paddingLeft != 0f || paddingRight != 0f || paddingTop != 0f || paddingBottom != 0f; } }
    }

    [SerializeField] Material material;
    [SerializeField] List<Sprite> sprites = new List<Sprite>();
    [SerializeField] Coordinates mCoordinates = Coordinates.Pixels;
    [SerializeField] float mPixelSize = 1f;
    [SerializeField] UIAtlas mReplacement;
    /// <summary>Set once a blank atlas has made a sprite for a name: it goes on making one for every name.</summary>
    bool mPlaceholder;

    public Material spriteMaterial { get { return mReplacement != null ? mReplacement.spriteMaterial : material; } set { material = value; } }
    public List<Sprite> spriteList { get { return mReplacement != null ? mReplacement.spriteList : sprites; } set { sprites = value; } }
    public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }
    public Coordinates coordinates { get { return mCoordinates; } set { mCoordinates = value; } }
    public float pixelSize { get { return mPixelSize; } set { mPixelSize = value; } }
    public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value == this ? null : value; } }

    /// <summary>The sprite of that name; an atlas with no sheet (a blank placeholder) holds every name.</summary>
    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (Sprite s in spriteList) if (s.name == name) return s;
        if ((spriteList.Count == 0 || mPlaceholder) && mReplacement == null)
        {
            // NGUI's UIAtlas returns null for a name it lacks; this stub instead adds a default
            // sprite of that name to its own list and returns it.
            mPlaceholder = true;
            Sprite placeholder = new Sprite { name = name };
            sprites.Add(placeholder);
            return placeholder;
        }
        return null;
    }

    /// <summary>
    /// Does nothing here, whereas NGUI marks the sprites and labels that use the atlas as changed.
    /// </summary>
    public void MarkAsDirty() { }
}

[AddComponentMenu("NGUI/UI/Font")]
public class UIFont : MonoBehaviour
{
    [SerializeField] Material mMat;
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] int mSize = 16;
    [SerializeField] UIFont mReplacement;

    public Material material { get { return mReplacement != null ? mReplacement.material : mMat; } set { mMat = value; } }
    public UIAtlas atlas { get { return mReplacement != null ? mReplacement.atlas : mAtlas; } set { mAtlas = value; } }
    /// <summary>
    /// Returns this font's own value even when a replacement is set, whereas NGUI returns the
    /// replacement's size, as material and atlas do here.
    /// </summary>
    public int size { get { return mSize; } set { mSize = value; } }
    public UIFont replacement { get { return mReplacement; } set { mReplacement = value == this ? null : value; } }
    public Font dynamicFont { get; set; }
    public int horizontalSpacing { get; set; }
    public int verticalSpacing { get; set; }
    public string spriteName { get; set; }
}

/// <summary>Holds the widgets below it and its clipping rectangle.</summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Panel")]
public class UIPanel : MonoBehaviour
{
    public enum DebugInfo { None, Gizmos, Geometry }

    public bool showInPanelTool = true;
    public bool generateNormals = false;
    public bool depthPass = false;
    public bool widgetsAreStatic = false;
    public bool cullWhileDragging = false;

    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = Vector4.zero;
    [SerializeField] Vector2 mClipSoftness = new Vector2(40f, 40f);

    Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
    public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
    public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
    float mAlpha = 1f;
    /// <summary>Kept between 0 and 1, as NGUI does.</summary>
    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get; set; }
    /// <summary>
    /// Always false here; NGUI reports whether the panel rebuilt its geometry in the previous
    /// frame.
    /// </summary>
    public bool changedLastFrame { get { return false; } }

    /// <summary>
    /// These five calls do nothing here, whereas NGUI's panel uses them to track its widgets and
    /// rebuild its draw calls.
    /// </summary>
    public void Refresh() { }
    public void AddWidget(UIWidget w) { }
    public void RemoveWidget(UIWidget w) { }
    public void MarkMaterialAsChanged(Material mat, bool sort) { }
    public void SetDirty() { }

    /// <summary>How far content with these panel-space bounds must move to sit inside the clip area.</summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        return CalculateConstrainOffsetByBounds(min, max, mClipRange);
    }

    /// <summary>The game's own addition: the same against a given clip rectangle.</summary>
    public Vector3 CalculateConstrainOffsetByBounds(Vector2 min, Vector2 max, Vector4 clip)
    {
        float offsetX = clip.z * 0.5f;
        float offsetY = clip.w * 0.5f;
        Vector2 minRect = new Vector2(min.x, min.y);
        Vector2 maxRect = new Vector2(max.x, max.y);
        Vector2 minArea = new Vector2(clip.x - offsetX, clip.y - offsetY);
        Vector2 maxArea = new Vector2(clip.x + offsetX, clip.y + offsetY);
        if (clipping == UIDrawCall.Clipping.SoftClip)
        {
            minArea.x += clipSoftness.x; minArea.y += clipSoftness.y;
            maxArea.x -= clipSoftness.x; maxArea.y -= clipSoftness.y;
        }
        return NGUIMath.ConstrainRect(minRect, maxRect, minArea, maxArea);
    }
}

[AddComponentMenu("")]
public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}
