// NGUI stand-in: UICamera turns the pointer into OnPress, OnClick, OnDrag and OnSelect messages sent
// to the object under it; UIEventListener turns them into delegates; checkboxes, inputs, sliders and
// buttons react to them.
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Camera")]
[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    public enum ClickNotification { None, Always, BasedOnDelta }

    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float clickTime = 0f;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool dragStarted = false;
    }

    static readonly List<UICamera> mList = new List<UICamera>();
    static readonly MouseOrTouch[] mMouse = { new MouseOrTouch(), new MouseOrTouch(), new MouseOrTouch() };
    static GameObject mSel;
    static GameObject mHover;

    public static Vector2 lastTouchPosition = Vector2.zero;
    public static RaycastHit lastHit;
    public static UICamera current;
    public static Camera currentCamera;
    public static int currentTouchID = -1;
    public static MouseOrTouch currentTouch;
    public static bool inputHasFocus = false;

    public bool useMouse = true;
    public bool useTouch = true;
    public bool allowMultiTouch = true;
    public bool useKeyboard = true;
    public bool useController = true;
    public bool stickyPress = true;
    public LayerMask eventReceiverMask = -1;
    public bool clipRaycasts = true;
    public float tooltipDelay = 1f;
    public bool stickyTooltip = true;
    public float mouseDragThreshold = 4f;
    public float mouseClickThreshold = 10f;
    public float touchDragThreshold = 40f;
    public float touchClickThreshold = 40f;
    public float rangeDistance = -1f;
    public string scrollAxisName = "Mouse ScrollWheel";
    public string verticalAxisName = "Vertical";
    public string horizontalAxisName = "Horizontal";
    public KeyCode submitKey0 = KeyCode.Return;
    public KeyCode cancelKey0 = KeyCode.Escape;

    Camera mCam;

    public static Camera mainCamera
    {
        get
        {
            UICamera mouse = eventHandler;
            return mouse != null ? mouse.cachedCamera : null;
        }
    }

    public static UICamera eventHandler
    {
        get
        {
            foreach (UICamera cam in mList) if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy) return cam;
            return null;
        }
    }

    public Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

    public static GameObject hoveredObject { get { return mHover; } set { mHover = value; } }

    public static GameObject selectedObject
    {
        get { return mSel; }
        set
        {
            if (mSel == value) return;
            if (mSel != null) Notify(mSel, "OnSelect", false);
            mSel = value;
            if (mSel != null) Notify(mSel, "OnSelect", true);
        }
    }

    public static bool IsHighlighted(GameObject go) { return mHover == go; }

    public static UICamera FindCameraForLayer(int layer)
    {
        foreach (UICamera cam in mList)
            if (cam.cachedCamera != null && (cam.cachedCamera.cullingMask & (1 << layer)) != 0) return cam;
        return null;
    }

    /// <summary>Sends a message to an object, as NGUI does.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The object under a screen position: a collider the ray through the camera hits.</summary>
    public static bool Raycast(Vector3 inPos, ref RaycastHit hit)
    {
        // Unlike NGUI, the ray reaches any distance because rangeDistance is not read.
        // clipRaycasts and panel clipping are ignored, and the point is not checked against each
        // camera's viewport. The first enabled camera, in depth order, that hits anything wins.
        foreach (UICamera cam in mList)
        {
            if (!cam.enabled || !cam.gameObject.activeInHierarchy) continue;
            currentCamera = cam.cachedCamera;
            Ray ray = currentCamera.ScreenPointToRay(inPos);
            int mask = currentCamera.cullingMask & (int)cam.eventReceiverMask;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) return true;
        }
        return false;
    }

    void Awake()
    {
        mList.Add(this);
        mList.Sort((a, b) => b.cachedCamera.depth.CompareTo(a.cachedCamera.depth));
    }

    void OnDestroy() { mList.Remove(this); }

    /// <summary>
    /// Unlike NGUI, only the mouse is handled here. useTouch, useKeyboard and useController are
    /// never read, so no touch, key, controller or tooltip events are ever sent.
    /// </summary>
    void Update()
    {
        if (eventHandler != this) return;
        current = this;
        if (useMouse) ProcessMouse();
        current = null;
    }

    void ProcessMouse()
    {
        lastTouchPosition = Input.mousePosition;
        bool pressed = Input.GetMouseButtonDown(0);
        bool unpressed = Input.GetMouseButtonUp(0);
        bool held = Input.GetMouseButton(0);
        // Only the left button is tracked. NGUI also sends press and click events for the right
        // and middle buttons.
        MouseOrTouch touch = mMouse[0];
        Vector2 pos = Input.mousePosition;
        touch.delta = pos - touch.pos;
        touch.pos = pos;

        GameObject under = Raycast(Input.mousePosition, ref lastHit) ? lastHit.collider.gameObject : null;
        if (!held && !unpressed && mHover != under)
        {
            if (mHover != null) Notify(mHover, "OnHover", false);
            mHover = under;
            if (mHover != null) Notify(mHover, "OnHover", true);
        }
        touch.current = under;

        currentTouch = touch;
        currentTouchID = -1;
        if (pressed || unpressed || (held && touch.delta.sqrMagnitude > 0f)) ProcessTouch(touch, pressed, unpressed);
        currentTouch = null;
    }

    void ProcessTouch(MouseOrTouch touch, bool pressed, bool unpressed)
    {
        if (pressed)
        {
            touch.dragStarted = false;
            touch.pressed = touch.current;
            touch.dragged = touch.current;
            touch.clickNotification = ClickNotification.Always;
            touch.totalDelta = Vector2.zero;
            if (touch.pressed != null)
            {
                Notify(touch.pressed, "OnPress", true);
                selectedObject = touch.pressed;
            }
        }
        else if (touch.pressed != null && touch.delta.sqrMagnitude > 0f)
        {
            touch.totalDelta += touch.delta;
            if (!touch.dragStarted && touch.totalDelta.magnitude > mouseDragThreshold) touch.dragStarted = true;
            if (touch.dragStarted)
            {
                Notify(touch.dragged, "OnDrag", touch.delta);
                if (touch.clickNotification == ClickNotification.BasedOnDelta && touch.totalDelta.magnitude > mouseClickThreshold)
                    touch.clickNotification = ClickNotification.None;
            }
        }

        if (unpressed)
        {
            if (touch.pressed != null)
            {
                Notify(touch.pressed, "OnPress", false);
                if (touch.dragStarted && touch.current != touch.pressed && touch.current != null) Notify(touch.current, "OnDrop", touch.dragged);
                if (touch.pressed == touch.current && touch.clickNotification != ClickNotification.None)
                {
                    float time = Time.realtimeSinceStartup;
                    Notify(touch.pressed, "OnClick", null);
                    if (touch.clickTime + 0.25f > time) Notify(touch.pressed, "OnDoubleClick", null);
                    touch.clickTime = time;
                }
            }
            touch.dragStarted = false;
            touch.pressed = null;
            touch.dragged = null;
        }
    }
}

/// <summary>Turns the messages UICamera sends to its object into delegates.</summary>
[AddComponentMenu("NGUI/Internal/Event Listener")]
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void StringDelegate(GameObject go, string text);
    public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

    public object parameter;

    public VoidDelegate onSubmit;
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onHover;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public FloatDelegate onScroll;
    public VectorDelegate onDrag;
    public ObjectDelegate onDrop;
    public StringDelegate onInput;
    public KeyCodeDelegate onKey;

    void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
    void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    void OnScroll(float delta) { if (onScroll != null) onScroll(gameObject, delta); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDrop(GameObject go) { if (onDrop != null) onDrop(gameObject, go); }
    void OnInput(string text) { if (onInput != null) onInput(gameObject, text); }
    void OnKey(KeyCode key) { if (onKey != null) onKey(gameObject, key); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

/// <summary>Toggles on click; checkboxes under one radio root keep only one checked.</summary>
[AddComponentMenu("NGUI/Interaction/Checkbox")]
public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public static UICheckbox current;

    public UISprite checkSprite;
    public Animation checkAnimation;
    public bool instantTween = false;
    public bool startsChecked = true;
    public Transform radioButtonRoot;
    public bool optionCanBeNone = false;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public OnStateChange onStateChange;

    [HideInInspector] [SerializeField] bool option = false;

    public bool mChecked = true;
    bool mStarted = false;

    public bool isChecked
    {
        get { return mChecked; }
        set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
    }

    void Awake()
    {
        if (checkSprite != null) checkSprite.alpha = startsChecked ? 1f : 0f;
        if (option)
        {
            option = false;
            if (radioButtonRoot == null) radioButtonRoot = transform.parent;
        }
    }

    void Start()
    {
        if (eventReceiver == null) eventReceiver = gameObject;
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    void OnClick()
    {
        if (enabled) isChecked = !isChecked;
    }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mChecked = state;
            startsChecked = state;
            if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mChecked == state) return;
        if (radioButtonRoot != null && state)
        {
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
                if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
        }
        mChecked = state;
        // The check sprite's alpha is set at once. NGUI fades it with a tween unless instantTween
        // is set, and this stub never reads instantTween.
        if (checkSprite != null) checkSprite.alpha = mChecked ? 1f : 0f;
        current = this;
        if (onStateChange != null) onStateChange(mChecked);
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
        current = null;
        // The animation always plays forward here. NGUI plays it forward when the box is checked
        // and in reverse when it is cleared.
        if (checkAnimation != null) checkAnimation.Play();
    }
}

/// <summary>A text field: keeps its text and shows it on its label.</summary>
[AddComponentMenu("NGUI/UI/Input (Basic)")]
public class UIInput : MonoBehaviour
{
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public delegate char Validator(string currentText, char nextChar);
    public delegate void OnSubmit(string inputString);

    public static UIInput current;

    public UILabel label;
    public int maxChars = 0;
    public string caratChar = "|";
    public Validator validator;
    public KeyboardType type = KeyboardType.Default;
    public bool isPassword = false;
    public bool autoCorrect = false;
    public bool useLabelTextAtStart = false;
    public Color activeColor = Color.white;
    public GameObject selectOnTab;
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";
    public OnSubmit onSubmit;

    string mText = "";
    string mDefaultText = "";
    bool mDoInit = true;
    bool mSelected;

    public string defaultText { get { return mDefaultText; } set { mDefaultText = value; } }
    public bool selected { get { return mSelected; } set { mSelected = value; } }

    public string text
    {
        get
        {
            if (mDoInit) Init();
            return mText;
        }
        set
        {
            if (mDoInit) Init();
            mText = value ?? "";
            if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
            if (label != null) label.text = mText.Length > 0 || mSelected ? mText : mDefaultText;
            SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    void Init()
    {
        mDoInit = false;
        if (label == null) label = GetComponentInChildren<UILabel>();
        if (label != null)
        {
            if (useLabelTextAtStart) mText = label.text;
            mDefaultText = label.text;
            label.supportEncoding = false;
            label.password = isPassword;
        }
    }

    void Awake() { if (mDoInit) Init(); }

    /// <summary>
    /// This stub only swaps the label between the text and the default text. NGUI also tints the
    /// label with activeColor and shows caratChar while the field is selected.
    /// </summary>
    void OnSelect(bool isSelected)
    {
        if (mDoInit) Init();
        mSelected = isSelected;
        if (label != null) label.text = isSelected ? mText : (mText.Length > 0 ? mText : mDefaultText);
    }

    /// <summary>What pressing Return does: hands the text on.</summary>
    public void Submit()
    {
        // Nothing here reads the keyboard, so the text changes only through the text setter,
        // validator is never called, and Submit runs only when called directly. NGUI types into
        // the field and submits on Return.
        current = this;
        if (onSubmit != null) onSubmit(mText);
        if (eventReceiver == null) eventReceiver = gameObject;
        eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
        current = null;
    }
}

/// <summary>A value from 0 to 1 shown by a foreground stretched along the background.</summary>
[AddComponentMenu("NGUI/Interaction/Slider")]
public class UISlider : IgnoreTimeScale
{
    public enum Direction { Horizontal, Vertical }

    public delegate void OnValueChange(float val);

    public static UISlider current;

    public Transform foreground;
    /// <summary>
    /// Never moved in this stub. NGUI places the thumb at the end of the filled part.
    /// </summary>
    public Transform thumb;
    public Direction direction = Direction.Horizontal;
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    public OnValueChange onValueChange;
    public int numberOfSteps = 0;
    [SerializeField] float rawValue = 1f;

    Vector2 mSize = Vector2.zero;
    bool mInitDone;

    public float sliderValue
    {
        get
        {
            float val = rawValue;
            if (numberOfSteps > 1) val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return val;
        }
        set { Set(value, false); }
    }

    public Vector2 fullSize { get { return mSize; } set { if (mSize != value) { mSize = value; ForceUpdate(); } } }

    void Init()
    {
        mInitDone = true;
        if (foreground != null) mSize = foreground.localScale;
    }

    void Awake() { if (!mInitDone) Init(); }

    void Start()
    {
        if (!mInitDone) Init();
        if (eventReceiver == null) eventReceiver = gameObject;
        Set(rawValue, true);
    }

    /// <summary>
    /// There are no press, drag or key handlers here, so, unlike NGUI, the pointer never changes
    /// the value. Only sliderValue, Start and ForceUpdate reach this method.
    /// </summary>
    void Set(float input, bool force)
    {
        if (!mInitDone) Init();
        float val = Mathf.Clamp01(input);
        if (val < 0.001f) val = 0f;
        float prevStep = sliderValue;
        rawValue = val;
        float nextStep = sliderValue;
        if (force || prevStep != nextStep)
        {
            if (foreground != null)
            {
                Vector3 scale = mSize;
                if (direction == Direction.Horizontal) scale.x *= nextStep; else scale.y *= nextStep;
                UIFilledSprite filled = foreground.GetComponent<UIFilledSprite>();
                if (filled != null) filled.fillAmount = nextStep;
                else foreground.localScale = scale;
            }
            current = this;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName) && Application.isPlaying)
                eventReceiver.SendMessage(functionName, nextStep, SendMessageOptions.DontRequireReceiver);
            if (onValueChange != null) onValueChange(nextStep);
            current = null;
        }
    }

    public void ForceUpdate() { Set(rawValue, true); }
}

/// <summary>A scroll bar: a value and a bar size from 0 to 1.</summary>
[AddComponentMenu("NGUI/Interaction/Scroll Bar")]
public class UIScrollBar : MonoBehaviour
{
    public enum Direction { Horizontal, Vertical }

    public delegate void OnScrollBarChange(UIScrollBar sb);

    public static UIScrollBar current;

    [SerializeField] UISprite mBG;
    [SerializeField] UISprite mFG;
    [SerializeField] Direction mDir = Direction.Horizontal;
    [SerializeField] bool mInverted = false;
    [SerializeField] float mScroll = 0f;
    [SerializeField] float mSize = 1f;

    public OnScrollBarChange onChange;
    /// <summary>
    /// Never invoked in this stub, which has no drag handling. NGUI calls it when a drag on the bar
    /// ends.
    /// </summary>
    public OnScrollBarChange onDragFinished;

    public UISprite background { get { return mBG; } set { mBG = value; } }
    public UISprite foreground { get { return mFG; } set { mFG = value; } }
    public Direction direction { get { return mDir; } set { mDir = value; } }
    public bool inverted { get { return mInverted; } set { mInverted = value; } }

    public float scrollValue
    {
        get { return mScroll; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mScroll != val)
            {
                mScroll = val;
                current = this;
                if (onChange != null) onChange(this);
                current = null;
            }
        }
    }

    public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }

    public float alpha
    {
        get { return mFG != null ? mFG.alpha : (mBG != null ? mBG.alpha : 1f); }
        set
        {
            if (mFG != null) { mFG.alpha = value; NGUITools.SetActiveSelf(mFG.gameObject, mFG.alpha > 0.001f); }
            if (mBG != null) { mBG.alpha = value; NGUITools.SetActiveSelf(mBG.gameObject, mBG.alpha > 0.001f); }
        }
    }

    /// <summary>
    /// Empty here, and nothing else sizes or places the sprites. Unlike NGUI, the bar's look never
    /// follows scrollValue or barSize.
    /// </summary>
    public void ForceUpdate() { }
}

/// <summary>Swaps its target sprite for the normal, hover and pressed states.</summary>
[AddComponentMenu("NGUI/UI/Image Button")]
public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    /// <summary>The project's addition: the same as isEnabled.</summary>
    public bool isEnable { get { return isEnabled; } set { isEnabled = value; } }

    public bool isEnabled
    {
        get { Collider col = GetComponent<Collider>(); return col == null || col.enabled; }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            UpdateImage();
        }
    }

    void Awake() { if (target == null) target = GetComponentInChildren<UISprite>(); }
    void OnEnable() { UpdateImage(); }

    void UpdateImage()
    {
        if (target == null) return;
        target.spriteName = isEnabled ? normalSprite : (string.IsNullOrEmpty(disabledSprite) ? normalSprite : disabledSprite);
    }

    /// <summary>The project's addition: shows the normal image, or the pressed one.</summary>
    public void UpdateImage(bool normal)
    {
        if (target != null) target.spriteName = normal ? normalSprite : pressedSprite;
    }

    void OnHover(bool isOver)
    {
        if (isEnabled && target != null) target.spriteName = isOver ? hoverSprite : normalSprite;
    }

    void OnPress(bool pressed)
    {
        if (!isEnabled || target == null) return;
        target.spriteName = pressed ? pressedSprite : normalSprite;
    }
}

/// <summary>Scales its target while hovered or pressed.</summary>
[AddComponentMenu("NGUI/Interaction/Button Scale")]
public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;
    /// <summary>The project's addition: the owner scales the target itself, so presses and hovers leave it alone.</summary>
    public bool isBig = false;

    Vector3 mScale;
    bool mStarted = false;

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        if (tweenTarget == null) tweenTarget = transform;
        mScale = tweenTarget.localScale;
    }

    void OnDisable()
    {
        if (mStarted && tweenTarget != null)
        {
            TweenScale tc = tweenTarget.GetComponent<TweenScale>();
            if (tc != null) { tc.scale = mScale; tc.enabled = false; }
        }
    }

    void OnPress(bool isPressed)
    {
        if (!enabled || isBig) return;
        if (!mStarted) Start();
        TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : (UICamera.IsHighlighted(gameObject) ? Vector3.Scale(mScale, hover) : mScale)).method = UITweener.Method.EaseInOut;
    }

    void OnHover(bool isOver)
    {
        if (!enabled || isBig) return;
        if (!mStarted) Start();
        TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale).method = UITweener.Method.EaseInOut;
    }
}

/// <summary>Sends its function name to the target (itself when none) when clicked, as a view wires a button to a method.</summary>
[AddComponentMenu("NGUI/Interaction/Button Message")]
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    /// <summary>
    /// Only a click sends the message here. NGUI can also be set to send it on hover, press,
    /// release or double click.
    /// </summary>
    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
