/*
 * Wraps a child UITexture so callers can swap its image, show or hide it, and adjust its scale and
 * UV corners. Start finds the texture and applies the four corner UVs. SetVisible and SetTexture
 * look the texture up themselves if Start has not run yet, while the size, width and UV methods do
 * nothing until it is found.
 */
using UnityEngine;

public class ODynamicImage : MonoBehaviour
{
    public int Width;
    public int Height;
    private UITexture mTexture;
    public int HeightOffset = 65;
    public int ZOffset = -130;
    public bool TestMode = false;
    public string TestImageName = string.Empty;

    public Vector2 LeftTop = new Vector2(0f, 1f);  //左上角图片UV
    public Vector2 RightTop = new Vector2(1f, 1f);	//右上角图片UV
    public Vector2 LeftBottom = new Vector2(0f, 0f); //左下角图片UV
    public Vector2 RightBottom = new Vector2(1f, 0f); //右下角图片UV

	// Use this for initialization
	void Start () {
        this.mTexture = this.GetComponentInChildren<UITexture>();
        // Corners are passed in the order ChangeUVS takes them: right top, right bottom, left
        // bottom, left top.
        SetUVS(this.RightTop, this.RightBottom, this.LeftBottom, this.LeftTop);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetVisible(bool visible)
    {
        if (mTexture == null)
        {
            mTexture = this.GetComponentInChildren<UITexture>();
        }
        if (mTexture != null)
        {
            // Shown means alpha 1, hidden means alpha 0.
            this.mTexture.alpha = visible?1:0;
        }
    }

    public void SetTexture(string name)
    {
        if (mTexture == null)
        {
            mTexture = this.GetComponentInChildren<UITexture>();
            if (mTexture == null)
            {
                return;
            }
        }
        UIHelper.SetRoleTexture(mTexture, name, ResUse.EmFight_AttackZone);
    }

    public void MakePixelPerfect()
    {
    }


    /// <summary>
    /// Lets the texture size itself to its image and returns the resulting x scale, or -1 when no
    /// texture has been found.
    /// </summary>
    public float MPP()
    {
        float result = -1.0f;
        if (mTexture != null)
        {
            mTexture.MakePixelPerfect();
            result = mTexture.transform.localScale.x;
        }

        return result;
    }

    public void SetTextureSize(int width,
                                int height)
    {
        if (mTexture != null)
        {
            // Width and height go into local scale, with z set to 0.
            mTexture.transform.localScale = new Vector3(width, height, 0);
        }
    }

    public float GetTextureWidth()
    {
        if (mTexture != null)
        {
            return mTexture.transform.localScale.x;
        }

        return -1;
    }

    public void SetUVS(Vector2 rightTop, Vector2 rightBottom,
                       Vector2 leftBottom, Vector2 leftTop)
    {
        if (mTexture != null)
        {
            mTexture.ChangeUVS(rightTop, rightBottom, leftBottom, leftTop);
        }
    }

}
