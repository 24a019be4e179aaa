/*
 * Shows a multi-digit number as a row of digit objects that disappears after a short real-time
 * delay. SetNumber clones NumInstance once per digit under Parent, sets each OSNum's colour and
 * digit, and stores them by position in mHbtlNumbers; UpdatePos centres the row horizontally each
 * frame. Update counts unscaled time and, after HideTime, hides and destroys the digits with
 * Clear, after which SetNumber accepts a new number. SetNumberColor must be called before
 * SetNumber to take effect.
 */
using System;
using UnityEngine;
using System.Collections;

public class ONumbers : IgnoreTimeScale
{
    /// <summary>
    /// Seconds of unscaled time a number stays up; shared by all instances.
    /// </summary>
    public static float HideTime = 1.4f;

    /// <summary>
    /// Keys are int positions 0, 1, 2 and so on in digit order, which UpdatePos relies on when it
    /// indexes by i.
    /// </summary>
    private Hashtable mHbtlNumbers = new Hashtable();

    private OSNum.NumberColor mNumberColor = OSNum.NumberColor.NC_Yellow;

    public void SetNumberColor(OSNum.NumberColor color)
    {
        mNumberColor = color;
    }

    public class NumData
    {
        public GameObject go;
        public OSNum sn;
        public float width = -1;
    }

    /// <summary>
    /// Destroys every digit object at once and empties the table, which lets SetNumber run again.
    /// </summary>
    public void Clear()
    {
        IDictionaryEnumerator enumerator = mHbtlNumbers.GetEnumerator();
        while (enumerator.MoveNext())
        {
            NumData data = enumerator.Value as NumData;
            if (data.go != null)
            {
                data.go.SetActive(false);
                DestroyImmediate(data.go);
            }
        }
        mHbtlNumbers.Clear();
    }

    public void SetNumber(String num)
    {
        // A number already on screen blocks a new one until Clear has run.
        if (NumInstance == null || Parent == null || mHbtlNumbers.Count > 0)
        {
            return;
        }
        for (int i = 0; i < num.Length; i++)
        {
            // Each character is parsed on its own; a non-digit such as '-' throws, and the catch
            // returns at once, leaving earlier digits in place without starting the hide timer or
            // positioning them.
            String sub = num.Substring(i, 1);
            try
            {
                int itemp = Convert.ToInt32(sub);
                GameObject Go = (GameObject)Instantiate(NumInstance, Vector3.zero, Quaternion.identity);
                Go.transform.parent = Parent.transform;
                Go.transform.localPosition = Vector3.zero;
                Go.transform.localScale = new Vector3(1, 1, 1);
                OSNum ns = Go.GetComponentInChildren<OSNum>();
                if (ns != null)
                {
                    ns.SetNumberColor(mNumberColor);
                    ns.SetNumber(itemp);
                    NumData data = new NumData();
                    data.sn = ns;
                    data.width = ns.Width;
                    data.go = Go;
                    // Using the current count as key gives consecutive keys 0..n-1; a clone
                    // without an OSNum gets no entry.
                    mHbtlNumbers[mHbtlNumbers.Count] = data;
                }
            }
            catch
            {
                return;
            }
        }

        // Taking a delta here discards time that passed before the number appeared, so the hide
        // timer counts from this call.
        UpdateRealTimeDelta();
        bStartTimer = true;
        mTimer = 0.0f;
        UpdatePos();
    }

    public void SetVisible(bool bVisible)
    {
        IDictionaryEnumerator enumerator = mHbtlNumbers.GetEnumerator();
        while (enumerator.MoveNext())
        {
            NumData data = enumerator.Value as NumData;
            if (data.go != null)
            {
                data.go.SetActive(bVisible);
            }
        }
    }

    /// <summary>
    /// Centres the row on x = 0: the first pass sums digit widths, and the second places each
    /// digit's centre half its width past the running edge. Example: widths 10, 20 and 10 total 40,
    /// so the edge starts at -20 and the centres land at -15, 0 and 15. A digit whose image isn't
    /// found yet reports width -1.
    /// </summary>
    private void UpdatePos()
    {
        IDictionaryEnumerator enumerator = mHbtlNumbers.GetEnumerator();
        float width = 0;
        while (enumerator.MoveNext())
        {
            NumData data = enumerator.Value as NumData;
            if (data != null)
            {
                width += data.sn.Width;
            }
        }
        float start = width / -2;
        for (int i = 0; i < mHbtlNumbers.Count; i++)
        {
            NumData data = mHbtlNumbers[i] as NumData;
            if (data != null)
            {
                data.sn.SetNumPos(start + data.sn.Width / 2, 0);
                start += data.sn.Width;
            }
        }		
    }

    public GameObject NumInstance;
    public GameObject Parent;

    public bool TestMode = false;
    public bool TestClear = false;
    private bool bStartTimer = false;
    private float mTimer;

    void Start()
    {
    }

    void Update()
    {
        if (TestMode)
        {
            // Runs every frame in test mode, but only the first call takes effect while digits are
            // shown.
            SetNumber("156");
            SetVisible(TestVisible);
            if (TestClear)
            {
                Clear();
            }
        }

        if (bStartTimer)
        {
            mTimer += UpdateRealTimeDelta();
            // Fires once more than HideTime has passed, about 1.401 seconds after SetNumber.
            if (mTimer - ONumbers.HideTime >= 0.001f)
            {
                SetVisible(false);
                bStartTimer = false;
                Clear();
            }
        }

        UpdatePos();
    }

    public bool TestVisible = true;
}
