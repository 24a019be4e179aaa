/*
 * Shows the large portrait of the chosen hero and keeps the stored hero number in step with it.
 * Start loads hero 1's portrait and stores 1. ChangeImage swaps the portrait and the number by
 * menu item name. ScaleImage and BackScaleImage each set a starting size, offset and zero alpha,
 * then raise a flag. Update eases the texture toward its target every frame while that flag is
 * set.
 */
using UnityEngine;

public class ChooseHeroImage : MonoBehaviour {

    ODynamicImage ODyImage;							//大背景
    UITexture mUITex;
    /// <summary>
    /// These flags are public and are cleared by Update once the fade-in passes its threshold.
    /// </summary>
    public bool mScaleStart;
    public bool mBackScaleStart;

    // Use this for initialization
    void Start()
    {
        // Takes the first matching component found, starting with this object itself.
        ODyImage = GetComponentInChildren<ODynamicImage>();
        string imgPath = "image/MainPage/Head/关羽_玩家头像";
        ODyImage.SetTexture(imgPath);
        mUITex = GetComponentInChildren<UITexture>();
        // Hero 1 is stored to match the portrait loaded just above.
        NickInfoController.s_currentNickinfo.SetCurrentHero(1);
    }

    public void ScaleImage()
    {
        // This animation starts small (256 by 256, offset by -20) and grows toward 809 by 1000.
        mUITex.transform.localScale = new Vector3(256, 256, 1);
        mUITex.transform.localPosition = new Vector3(-20, -20, 0);
        mUITex.alpha = 0.0f;
        mScaleStart = true;
    }

    public void BackScaleImage()
    {
        // This animation starts at 809 by 1000 and shrinks toward 512 by 512.
        mUITex.transform.localScale = new Vector3(809, 1000, 1);
        mUITex.transform.localPosition = new Vector3(20, 20, 0);
        mUITex.alpha = 0.0f;
        mBackScaleStart = true;
    }

    /// <summary>
    /// Items A to E store heroes 2, 3, 1, 4 and 5, the numbers of the same portraits on the hero
    /// buttons. An unknown name changes neither the image nor the stored hero.
    /// </summary>
    public void ChangeImage(string heroName)
    {
        if (heroName == "CircleMenuItemA")
        {
            string imgPath = "image/MainPage/Head/周瑜_玩家头像";
            ODyImage.SetTexture(imgPath);
            NickInfoController.s_currentNickinfo.SetCurrentHero(2);
        }
        if (heroName == "CircleMenuItemB")
        {
            string imgPath = "image/MainPage/Head/张辽_玩家头像";
            ODyImage.SetTexture(imgPath);
            NickInfoController.s_currentNickinfo.SetCurrentHero(3);
        }
        if (heroName == "CircleMenuItemC")
        {
            string imgPath = "image/MainPage/Head/关羽_玩家头像";
            ODyImage.SetTexture(imgPath);
            NickInfoController.s_currentNickinfo.SetCurrentHero(1);
        }
        if (heroName == "CircleMenuItemD")
        {
            string imgPath = "image/MainPage/Head/貂蝉_玩家头像";
            ODyImage.SetTexture(imgPath);
            NickInfoController.s_currentNickinfo.SetCurrentHero(4);
        }
        if (heroName == "CircleMenuItemE")
        {
            string imgPath = "image/MainPage/Head/赵云_玩家头像";
            ODyImage.SetTexture(imgPath);
            NickInfoController.s_currentNickinfo.SetCurrentHero(5);
        }

    }

    void Update()
    {
        if (mScaleStart)
        {
            // Each frame closes half the remaining scale gap and a tenth of the position and alpha
            // gaps, so the speed depends on frame rate. Alpha from 0 follows 0.8 × (1 − 0.9ⁿ) and
            // first exceeds 0.7 on frame 20. At that point about 12% of the 20-unit offset,
            // roughly 2.4 units, is still left.
            mUITex.transform.localScale = Vector3.Lerp(mUITex.transform.localScale, new Vector3(809, 1000, 1), 0.5f);
            mUITex.transform.localPosition = Vector3.Lerp(mUITex.transform.localPosition, new Vector3(0, 0, 0), 0.1f);
            mUITex.alpha = Mathf.Lerp(mUITex.alpha, 0.8f, 0.1f);

            // Stopping is decided by alpha alone, so scale and position stay wherever they are on
            // that frame.
            if (mUITex.alpha > 0.7f)
            {
                mScaleStart = false;
            }
        }
        if (mBackScaleStart)
        {
            mUITex.transform.localScale = Vector3.Lerp(mUITex.transform.localScale, new Vector3(512, 512, 1), 0.5f);
            mUITex.transform.localPosition = Vector3.Lerp(mUITex.transform.localPosition, new Vector3(0, 0, 0), 0.1f);
            mUITex.alpha = Mathf.Lerp(mUITex.alpha, 0.8f, 0.1f);

            if (mUITex.alpha > 0.7f)
            {
                mBackScaleStart = false;
            }
        }
    }

}
