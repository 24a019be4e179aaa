/*
 * Shows a single digit 0-9 in one of three colours by switching the texture of a child
 * ODynamicImage. SetNumber only builds a texture path from the colour set at that moment and marks
 * it dirty; Update applies it once the child image, found in Start, exists, so a SetNumber made
 * earlier is applied later. Width reports the current texture width for layout by ONumbers.
 */
using UnityEngine;
using System;

public class OSNum : MonoBehaviour
{
    public enum NumberColor
    {
        NC_Red,
        NC_Yellow,
        NC_Green,

        Unknown,
    }

    /// <summary>
    /// Indexed directly by digit value, so each array has to hold ten names ordered from 0 to 9.
    /// </summary>
    static string[] NUM_IMG_NAME_Y = { "Number_Yellow_0", "Number_Yellow_1", "Number_Yellow_2", "Number_Yellow_3", "Number_Yellow_4", "Number_Yellow_5", "Number_Yellow_6", "Number_Yellow_7", "Number_Yellow_8", "Number_Yellow_9" };
    static string[] NUM_IMG_NAME_R = { "Number_Red_0", "Number_Red_1", "Number_Red_2", "Number_Red_3", "Number_Red_4", "Number_Red_5", "Number_Red_6", "Number_Red_7", "Number_Red_8", "Number_Red_9" };
    static string[] NUM_IMG_NAME_G = { "Number_Green_0", "Number_Green_1", "Number_Green_2", "Number_Green_3", "Number_Green_4", "Number_Green_5", "Number_Green_6", "Number_Green_7", "Number_Green_8", "Number_Green_9" };

    private ODynamicImage mDynImg_Number;
    private bool mDirty;

    public bool TestMode = false;
    public int TestNumber = 0;

    private NumberColor mNumberColor = NumberColor.NC_Yellow;
    private float mWidth;

    string mNumberTextureName = String.Empty;

    /// <summary>
    /// Texture width of the digit image, or -1 before Start has found the child image.
    /// </summary>
    public float Width
    {
        get
        {
            if (mDynImg_Number != null)
            {
                return mDynImg_Number.GetTextureWidth();
            }
            return -1;
        }
    }

    public void SetNumPos(float x, float y)
    {
        Vector3 vec = transform.localPosition;
        vec.x = x;
        vec.y = y;
        transform.localPosition = vec;
    }

    /// <summary>
    /// Values outside 0-9 are ignored. Example: with NC_Red set, SetNumber(7) gives
    /// "Image/ui/Number/Number_Red_7"; a later colour change has no effect until SetNumber is
    /// called again.
    /// </summary>
    public void SetNumber(int num)
    {
        if (num >= 0 && num <= 9)
        {
            mNumberTextureName = "Image/ui/Number/";
            mNumberTextureName += GetNumberImage(num, mNumberColor);
            mDirty = true;
        }
    }

    public void SetNumberColor(NumberColor color)
    {
        mNumberColor = color;
    }

    void InitCtrls()
    {
        mDynImg_Number = GetComponentInChildren<ODynamicImage>();
    }

	// Use this for initialization
	void Start () 
    {
        InitCtrls();	
	}

    // Update is called once per frame
    void Update()
    {
        if (TestMode)
        {
            SetNumber(TestNumber);
        }
        // mDirty stays set while the image is missing, so the texture is retried every frame until
        // it can be applied.
        if (mDirty)
        {
            if (mDynImg_Number != null)
            {
                mDynImg_Number.SetTexture(mNumberTextureName);
                mWidth = mDynImg_Number.MPP();
                mDirty = false;
            }
        }
	}

    /// <summary>
    /// Returns String.Empty for an index outside 0-9 or for the Unknown colour.
    /// </summary>
    public static String GetNumberImage(int index, NumberColor color)
    {
        if (index >= 0 && index <= 9)
        {
            switch (color)
            {
                case NumberColor.NC_Yellow:
                    return NUM_IMG_NAME_Y[index];
                case NumberColor.NC_Red:
                    return NUM_IMG_NAME_R[index];
                case NumberColor.NC_Green:
                    return NUM_IMG_NAME_G[index];
                default:
                    break;
            }
        }
        return String.Empty;
    }
}
