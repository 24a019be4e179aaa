// NGUI stand-in: grids and tables that lay out their active children, springs, drag helpers and the text list.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays out its active children in cells of cellWidth by cellHeight, maxPerLine to a line.</summary>
[AddComponentMenu("NGUI/Interaction/Grid")]
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;
    public bool sorted = false;
    public bool hideInactive = true;

    bool mStarted = false;

    void Start()
    {
        mStarted = true;
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || (t != null && t.gameObject.activeSelf)) list.Add(t);
        }
        if (sorted) list.Sort(SortByName);
        return list;
    }

    public void Reposition()
    {
        repositionNow = false;
        int x = 0;
        int y = 0;
        foreach (Transform t in GetChildList())
        {
            float depth = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (mStarted)
        {
            UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
            if (drag != null) drag.UpdateScrollbars(true);
        }
    }
}

/// <summary>Lays out its active children one after another by their bounds, `columns` to a row.</summary>
[AddComponentMenu("NGUI/Interaction/Table")]
public class UITable : MonoBehaviour
{
    public delegate void OnReposition();
    public enum Direction { Down, Up }

    public int columns = 0;
    public Direction direction = Direction.Down;
    public Vector2 padding = Vector2.zero;
    public bool sorted = false;
    public bool hideInactive = true;
    public bool repositionNow = false;
    /// <summary>
    /// Never read in this stub. In NGUI it makes Reposition keep the table inside its clipped
    /// panel.
    /// </summary>
    public bool keepWithinPanel = false;
    public OnReposition onReposition;

    readonly List<Transform> mChildren = new List<Transform>();
    bool mStarted = false;

    public List<Transform> children
    {
        get
        {
            mChildren.Clear();
            for (int i = 0; i < transform.childCount; ++i)
            {
                Transform child = transform.GetChild(i);
                if (child != null && child.gameObject && (!hideInactive || child.gameObject.activeSelf)) mChildren.Add(child);
            }
            if (sorted) mChildren.Sort(UIGrid.SortByName);
            return mChildren;
        }
    }

    void Start()
    {
        mStarted = true;
        Reposition();
    }

    void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = children;
        if (list.Count > 0) RepositionVariableSize(list);
        if (onReposition != null) onReposition();
    }

    void RepositionVariableSize(List<Transform> list)
    {
        float xOffset = 0f;
        float yOffset = 0f;
        int cols = columns > 0 ? list.Count / columns + 1 : 1;
        int rows = columns > 0 ? columns : list.Count;
        Bounds[,] bounds = new Bounds[cols, rows];
        Bounds[] boundsRows = new Bounds[rows];
        Bounds[] boundsCols = new Bounds[cols];
        int x = 0;
        int y = 0;
        foreach (Transform t in list)
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
            Vector3 scale = t.localScale;
            b.min = Vector3.Scale(b.min, scale);
            b.max = Vector3.Scale(b.max, scale);
            bounds[y, x] = b;
            boundsRows[x].Encapsulate(b);
            boundsCols[y].Encapsulate(b);
            if (++x >= columns && columns > 0) { x = 0; ++y; }
        }
        x = 0;
        y = 0;
        foreach (Transform t in list)
        {
            Bounds b = bounds[y, x];
            Bounds br = boundsRows[x];
            Bounds bc = boundsCols[y];
            Vector3 pos = t.localPosition;
            pos.x = xOffset + b.extents.x - b.center.x;
            pos.x += b.min.x - br.min.x + padding.x;
            if (direction == Direction.Down)
            {
                pos.y = -yOffset - b.extents.y - b.center.y;
                pos.y += (b.max.y - b.min.y - bc.max.y + bc.min.y) * 0.5f - padding.y;
            }
            else
            {
                pos.y = yOffset + b.extents.y - b.center.y;
                pos.y += (b.max.y - b.min.y - bc.max.y + bc.min.y) * 0.5f - padding.y;
            }
            xOffset += br.max.x - br.min.x + padding.x * 2f;
            t.localPosition = pos;
            if (++x >= columns && columns > 0)
            {
                x = 0;
                ++y;
                xOffset = 0f;
                yOffset += bc.size.y + padding.y * 2f;
            }
        }
    }
}

/// <summary>Moves a panel towards a target position and keeps its clip area over the same content.</summary>
[RequireComponent(typeof(UIPanel))]
[AddComponentMenu("NGUI/Internal/Spring Panel")]
public class SpringPanel : IgnoreTimeScale
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    UIPanel mPanel;
    Transform mTrans;

    void Start()
    {
        mPanel = GetComponent<UIPanel>();
        mTrans = transform;
    }

    void Update()
    {
        if (mPanel == null) Start();
        float delta = UpdateRealTimeDelta();
        Vector3 before = mTrans.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);
        if ((after - target).magnitude < 0.01f)
        {
            after = target;
            enabled = false;
            if (onFinished != null) onFinished();
        }
        mTrans.localPosition = after;
        Vector3 offset = after - before;
        Vector4 cr = mPanel.clipRange;
        cr.x -= offset.x;
        cr.y -= offset.y;
        mPanel.clipRange = cr;
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>Moves an object towards a target position, then sends callWhenFinished.</summary>
[AddComponentMenu("NGUI/Tween/Spring Position")]
public class SpringPosition : IgnoreTimeScale
{
    public delegate void OnFinished(GameObject go);

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool worldSpace = false;
    public bool ignoreTimeScale = false;
    public GameObject eventReceiver;
    public string callWhenFinished;
    public OnFinished onFinished;

    Transform mTrans;

    void Start() { mTrans = transform; }

    void Update()
    {
        if (mTrans == null) Start();
        float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
        Vector3 current = worldSpace ? mTrans.position : mTrans.localPosition;
        current = NGUIMath.SpringLerp(current, target, strength, delta);
        bool done = (current - target).magnitude < 0.01f;
        if (done) current = target;
        if (worldSpace) mTrans.position = current; else mTrans.localPosition = current;
        if (!done) return;
        enabled = false;
        if (onFinished != null) onFinished(gameObject);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>Hands the drags and presses on its collider to a draggable panel.</summary>
[AddComponentMenu("NGUI/Interaction/Drag Panel Contents")]
public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    [HideInInspector] [SerializeField] UIPanel panel;

    void Awake()
    {
        if (panel != null && draggablePanel == null)
        {
            draggablePanel = panel.GetComponent<UIDraggablePanel>();
            panel = null;
        }
    }

    void Start()
    {
        if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
    }

    void OnPress(bool pressed)
    {
        if (enabled && gameObject.activeInHierarchy && draggablePanel != null) draggablePanel.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && gameObject.activeInHierarchy && draggablePanel != null) draggablePanel.Drag(delta);
    }

    void OnScroll(float delta)
    {
        if (enabled && gameObject.activeInHierarchy && draggablePanel != null) draggablePanel.Scroll(delta);
    }
}

/// <summary>A camera that drags the view within its root's bounds.</summary>
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/Interaction/Draggable Camera")]
public class UIDraggableCamera : IgnoreTimeScale
{
    public Transform rootForBounds;
    public Vector2 scale = Vector2.one;
    public UIDraggablePanel.DragEffect dragEffect = UIDraggablePanel.DragEffect.MomentumAndSpring;
    public float momentumAmount = 35f;

    Vector2 mMomentum = Vector2.zero;
    bool mPressed;

    public Vector2 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }

    public void Press(bool isPressed) { mPressed = isPressed; if (isPressed) mMomentum = Vector2.zero; }

    /// <summary>
    /// Unlike NGUI, rootForBounds does not limit the move and dragEffect is never read. The camera
    /// can leave the content and never springs back.
    /// </summary>
    public void Drag(Vector2 delta)
    {
        Vector3 offset = Vector2.Scale(delta, -scale);
        transform.localPosition += offset;
        mMomentum = Vector2.Lerp(mMomentum, mMomentum + (Vector2)offset * (0.01f * momentumAmount), 0.67f);
    }

    /// <summary>
    /// Empty here. NGUI turns scroll wheel input into momentum.
    /// </summary>
    public void Scroll(float delta) { }

    void Update()
    {
        float delta = UpdateRealTimeDelta();
        if (mPressed) return;
        if (mMomentum.magnitude > 0.01f)
        {
            transform.localPosition += (Vector3)NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
        }
    }
}

/// <summary>Fits a camera's view rectangle between two corner transforms.</summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft == null || bottomRight == null || sourceCamera == null || mCam == null) return;
        Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
        Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
        Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
        float size = fullSize * rect.height;
        if (rect != mCam.rect) mCam.rect = rect;
        if (mCam.orthographicSize != size) mCam.orthographicSize = size;
    }
}

/// <summary>A label that keeps the last maxEntries lines added to it.</summary>
[AddComponentMenu("NGUI/UI/Text List")]
public class UITextList : MonoBehaviour
{
    public enum Style { Text, Chat }

    public Style style;
    public UILabel textLabel;
    public float maxWidth = 0f;
    public float maxHeight = 0f;
    public int maxEntries = 50;
    public bool supportScrollWheel = true;

    readonly List<string> mParagraphs = new List<string>();

    public void Clear()
    {
        mParagraphs.Clear();
        UpdateVisibleText();
    }

    public void Add(string text)
    {
        if (mParagraphs.Count >= maxEntries) mParagraphs.RemoveAt(0);
        mParagraphs.Add(text);
        UpdateVisibleText();
    }

    /// <summary>
    /// Entries are joined as given. Unlike NGUI, maxWidth, maxHeight, style and supportScrollWheel
    /// are never read, so nothing wraps, nothing is trimmed to the label's height and the wheel
    /// does not scroll.
    /// </summary>
    void UpdateVisibleText()
    {
        if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs.ToArray());
    }
}
