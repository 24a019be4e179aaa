/*
 * Image button that swaps UISprite names on press and, as a check button, toggles its checked
 * state on each release. With OneCheckMode, the static OCMButton holds the latest checked button,
 * and every other one-check button with the same ButtonGroupID unchecks itself in its next Update,
 * giving radio-style groups.
 */
using UnityEngine;

public class OImageButton : MonoBehaviour
{
    public bool CheckButton = false;
    public bool Checked = false;
    public bool CheckValue
    {
        get { return Checked; }
        set 
        { 
            Checked = value;

            // Unchecking resets the press counter, so the next release checks the button again.
            if (!Checked)
            {
                pressCount = 0;
            }

            UpdateButtonImage(); 
        }
    }

    public bool OneCheckMode = false;
    /// <summary>
    /// Shared by every instance; only one-check buttons write it.
    /// </summary>
    public static OImageButton OCMButton = null;

    public string NormalImage = string.Empty;
    public string PressImage = string.Empty;
    public string CheckedImage = string.Empty;
    public string DisabledImage = string.Empty;
    public int ButtonGroupID = -1;
    private UISprite target;
    private int pressCount = 0;

    void UpdateButtonImage()
    {
        if (target!=null && CheckButton)
        {
            target.spriteName = Checked ? CheckedImage : NormalImage;
            target.MakePixelPerfect();
        }
    }

	// Use this for initialization
	void Start () 
    {
        if (target == null)
        {
            target = GetComponentInChildren<UISprite>();
        }

        if (target != null)
        {
            target.spriteName = NormalImage;
            target.MakePixelPerfect();
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (OneCheckMode && OCMButton!=null &&
            OCMButton!=this && OCMButton.ButtonGroupID == ButtonGroupID)
        {
            CheckValue = false;
        }
	}

    void OnPress(bool pressed)
    {
        if (target != null)
        {
            target.spriteName = pressed ? PressImage : NormalImage;
            target.MakePixelPerfect();

            // Example: unchecked, count 0; one release makes it 1 (odd), so checked; the next
            // makes it 2 (even), so unchecked and reset to 0. The press sprite is replaced by the
            // checked or normal image right after.
            if (CheckButton && !pressed && !pressed)
            {
                pressCount++;

                if (pressCount % 2 == 0)
                {
                    pressCount = 0;
                    Checked = false;
                }
                else
                {
                    Checked = true;
                    if (OneCheckMode)
                    {
                        OCMButton = this;
                    }
                }

                UpdateButtonImage();
            }
        }
    }
}
