/*
 * Drives a tutorial overlay that darkens the screen except for one highlighted rectangle or
 * circle, and places a guide portrait, dialog, pointing arrow, advert image and looping tap-hand
 * around it. SetBlack lays out the border pieces around the target rect and passes the hole bounds
 * to the overlay material. It then either calls OnFinishedOpen at once or starts OpenBlack, whose
 * animation Update runs by scaling the root panel from 10 down to 1. The end of each open or close
 * animation calls back into NewhandLeadManager to advance the step. Awake must run before
 * SetBlack, since it caches the circle object and the root panel that SetBlack uses.
 */
using UnityEngine;
using System.Collections;
using System;


public class UINewhandLead : MonoBehaviour
{
    public Transform texturePerson;
    public Transform spriteArrow;

    public UITexture m_MainTexture;
    public Transform spriteText;
    public Transform labelName;
    public Transform labelContent;
    public BoxCollider m_BoxCollider;

    public Transform spriteHand;
    public GameObject spriteHandDrag;
    public GameObject objHandParent;
    private Camera m_MainCamera;

    public Transform textureAdvert;
    public GameObject btnBuy;
    public GameObject btnCancel;

    public Transform blackTop;
    public Transform blackBottom;
    public Transform blackLeft;
    public Transform blackRight;

    public Transform one;
    public Transform two;
    public Transform thr;
    public Transform fou;
    public Transform cen;
    public Transform blackLeftTop;
    public Transform blackChangeHero;

    public GameObject screenTransparent;
    public GameObject screenTransparentAnimation;
    public GameObject screenTransparentTrigger;
    public GameObject skipBtn;
    public GameObject returnBtn;

    public BoxCollider m_BoxCircle;

    public GameObject startObj;
    public GameObject storyObj;

    public GameObject titleObj;

    /// <summary>
    /// Default alpha of the overlay texture, cached in Awake so ShowTransparent can restore it
    /// after making the overlay invisible.
    /// </summary>
    private float m_fApha;

    /// <summary>
    /// Animation state shared by Update, PlayAnimation and SetAnimValue: isPlayOpen picks shrinking
    /// (open) or growing (close), and isPlayTran keeps the panel at alpha 0 for the whole run.
    /// </summary>
    private bool isPlayAnim;
    private bool isPlayOpen;
    private bool isPlayTran;
    private UIPanel rootTrans;

    private GameObject m_ObjectCircle;

    /// <summary>
    /// scaleMax is the root panel's current uniform scale, offsetScale is the per-step change, and
    /// offsetScale shrinks by offsetChange each step down to the floor offsetMin.
    /// </summary>
    private float scaleMax = 0;
    private float offsetScale = 0;
    private float offsetChange = 0;
    private float offsetMin = 0;

    private Vector3 handPosBegin = Vector3.zero;
    private Vector3 handPosEnd = Vector3.zero;

    /// <summary>
    /// Chooses between the single centre piece (round highlight) and the four pieces one to fou
    /// (rectangular highlight); SetBlack keeps the last value when its yuan argument is not -1, 0
    /// or 1.
    /// </summary>
    public bool isRound = true;

    /// <summary>
    /// Local z used for the overlay and border pieces; posOtherZ is used for the portrait, text,
    /// arrow, buttons and blockers, with small offsets that separate their layers.
    /// </summary>
    public readonly float posZ = -1350;
    public readonly float posOtherZ = -1450;

    /// <summary>
    /// Remaining delay, in seconds, before an open or close animation starts stepping; it is loaded
    /// from the current lead info in SetAnimValue.
    /// </summary>
    private float m_fTime = 0;

    void Awake()
    {
        // The circle object is the main texture's own GameObject, so hiding it through
        // SetCircleState hides the overlay image itself.
        m_ObjectCircle = m_MainTexture.gameObject;
        SetCircleState(false);
        m_BoxCollider.enabled = false;
        m_fApha = m_MainTexture.alpha;
        if (rootTrans == null)
        {
            // rootTrans is the UIPanel on the border pieces' parent; the open and close animations
            // scale it and fade its alpha.
            rootTrans = blackTop.parent.GetComponent<UIPanel>();
        }
        // The 2000 by 2000 collider at the overlay's depth covers the screen while it is enabled,
        // during animations and in WaitForOne.
        m_BoxCollider.center = new Vector3(0, 0, posZ);
        m_BoxCollider.size = new Vector3(2000, 2000, 1);
    }

    private void SetCircleState(bool bState)
    {
        if (m_ObjectCircle != null)
        {
            m_ObjectCircle.SetActive(bState);
        }
    }

    public void SetPerson(Vector3 position, Vector3 euler, Vector3 scale)
    {
        // A zero position hides the portrait; no other input does.
        if (position == Vector3.zero)
        {
            texturePerson.gameObject.SetActive(false);
            return;
        }
        else
        {
            texturePerson.gameObject.SetActive(true);
        }

        // The 180-degree turn about y is added to whatever y rotation the caller passed, and the z
        // scale is always reset to 1.
        euler.y += 180;
        texturePerson.localPosition = new Vector3(position.x, position.y, posOtherZ);
        texturePerson.localEulerAngles = euler;
        texturePerson.localScale = new Vector3(scale.x, scale.y, 1);
    }

    /// <summary>
    /// content must be non-null; an empty content hides the text background and both labels and
    /// returns before any layout.
    /// </summary>
    public void SetDialog(string name, string content, Rect rect, int fontScale, int lineWidth, Vector3 pos)
    {
        bool isTalk = false;

        if (content.Equals(string.Empty) == false)
        {
            isTalk = true;
        }

        spriteText.gameObject.SetActive(isTalk);
        labelName.gameObject.SetActive(isTalk);
        labelContent.gameObject.SetActive(isTalk);

        if (isTalk == false)
            return;

        // rect gives the top-left corner and size of the text background; it sits 50 units further
        // along z than the labels.
        spriteText.localPosition = new Vector3(rect.x, rect.y, posOtherZ + 50);
        spriteText.localScale = new Vector3(rect.width, rect.height, 1);

        // The name label is centred horizontally on the background, 42 units below its top edge;
        // only the xy of pos is kept for the content label.
        labelName.localPosition = new Vector3(rect.x + rect.width / 2, rect.y - 42, posOtherZ);
        labelContent.localPosition = pos;
        labelContent.localPosition = new Vector3(labelContent.localPosition.x, labelContent.localPosition.y, posOtherZ);
        labelName.localScale = new Vector3(fontScale, fontScale, fontScale);
        labelContent.localScale = new Vector3(fontScale, fontScale, fontScale);
        labelContent.GetComponent<UILabel>().lineWidth = lineWidth;
        labelName.GetComponent<UILabel>().text = name;
        labelContent.GetComponent<UILabel>().text = content;
        // The name text is still assigned, but the name label is hidden again, so only the
        // background and the content label remain visible.
        labelName.gameObject.SetActive(false);
    }

    /// <summary>
    /// Lays out the dark overlay around rect and, unless isShow is false, always finishes by
    /// starting OpenBlack (isAnim) or calling OnFinishedOpen directly.
    /// </summary>
    public void SetBlack(Rect rect, bool isShow, bool isTransparent, bool isLocal,  NewhandLeadInfo.EDragType type, bool isAnim, int yuan = -1)
    {
        if (type == NewhandLeadInfo.EDragType.TypeNone)
        {
            m_MainTexture.material.SetFloat("_TeamDragType", 0);
        }

        rootTrans.transform.localScale = Vector3.one;
        // yuan -1 picks the shape from the aspect ratio: a side more than 1.2 times the other
        // makes it rectangular. For example, 100 by 130 gives 130 > 120, so the highlight is
        // rectangular, while 100 by 110 stays round. A zero rect is round because 0 > 0 is false.
        if (yuan == -1)
        {
            if (rect.height > rect.width * 1.2f || rect.width > rect.height * 1.2f)
            {
                isRound = false;
            }
            else
            {
                isRound = true;
            }
        }
        else if (yuan == 0)
        {
            isRound = true;
        }
        else if(yuan == 1)
        {
            isRound = false;
        }

        skipBtn.SetActive(false);
        returnBtn.SetActive(false);
        skipBtn.transform.localPosition = new Vector3(skipBtn.transform.localPosition.x, skipBtn.transform.localPosition.y, posOtherZ);
        returnBtn.transform.localPosition = new Vector3(returnBtn.transform.localPosition.x, returnBtn.transform.localPosition.y, posOtherZ);

        if (isRound)
        {
            cen.gameObject.SetActive(isShow);
            one.gameObject.SetActive(false);
            two.gameObject.SetActive(false);
            thr.gameObject.SetActive(false);
            fou.gameObject.SetActive(false);
        }
        else
        {
            cen.gameObject.SetActive(false);
            one.gameObject.SetActive(isShow);
            two.gameObject.SetActive(isShow);
            thr.gameObject.SetActive(isShow);
            fou.gameObject.SetActive(isShow);
        }
        blackTop.gameObject.SetActive(isShow);
        blackBottom.gameObject.SetActive(isShow);
        blackLeft.gameObject.SetActive(isShow);
        blackRight.gameObject.SetActive(isShow);
        blackLeftTop.gameObject.SetActive(isShow);
        // Called before the early return, so the manager's drag panel is updated even when the
        // overlay is being hidden.
        NewhandLeadManager.GetInstance().SetDragPanelProperty();

        if (type == NewhandLeadInfo.EDragType.TypeAttackPrepare || type == NewhandLeadInfo.EDragType.TypeTeam)
        {
            blackChangeHero.gameObject.SetActive(true);
        }
        else
        {
            blackChangeHero.gameObject.SetActive(false);
        }
        ShowTransparent(isTransparent);

        // When animating, the circle stays hidden and the full-screen collider blocks input;
        // Update shows the circle again once the start delay has run out.
        if (isAnim && isShow)
        {
            m_BoxCollider.enabled = true;
            SetCircleState(false);
        }
        else
        {
            SetCircleState(isShow);
        }

        if (isShow == false)
            return;

        if (isLocal)
        {
            // rect.y is the top edge and y grows upward, so the root moves to the rect centre. For
            // example, rect (0, 100, 200, 50) gives a centre of (100, 75).
            rootTrans.transform.localPosition = new Vector3(rect.x + rect.width / 2, rect.y - rect.height / 2, 0);
            // Multiplying by -1 turns (x, y, -posZ) into (-x, -y, posZ), so the circle gets the
            // opposite of the root's xy offset and sits at the overlay depth.
            m_ObjectCircle.transform.localPosition = new Vector3(rootTrans.transform.localPosition.x, rootTrans.transform.localPosition.y, -posZ) * -1;

			// Corners are expressed relative to the root, which sits at the rect centre: blackTop
			// and blackLeft go to the top-left corner, blackBottom to the bottom-left, and
			// blackRight to the top-right, stretched to the rect height.
			blackTop.localPosition = new Vector3(-rect.width / 2, rect.height / 2, 0);
			blackLeft.localPosition = blackTop.localPosition;
			blackBottom.localPosition = new Vector3(blackTop.localPosition.x, blackTop.localPosition.y - rect.height, posZ);
			blackRight.localPosition = new Vector3(blackTop.localPosition.x + rect.width, blackTop.localPosition.y, posZ);
			blackRight.localScale = new Vector3(blackRight.localScale.x, rect.height);
			blackLeftTop.localPosition = new Vector3(blackTop.localPosition.x, blackTop.localPosition.y, posZ);

            UIDebug.LogError("type:::" + type);
            if (type == NewhandLeadInfo.EDragType.TypeTeam)
            {
                m_MainTexture.material.SetFloat("_TeamDragType", 1);
                blackChangeHero.localPosition = new Vector3(blackRight.localPosition.x, blackChangeHero.localPosition.y, posZ);
                // For the team type the extra piece starts at the right edge and is as wide as the
                // rect; the attack-prepare type instead uses a fixed position and a fixed width of
                // 326, with the rect's height.
                blackChangeHero.localScale = new Vector3((blackRight.transform.localPosition.x - blackLeft.transform.localPosition.x), blackChangeHero.localScale.y, blackChangeHero.localScale.z);
            }

            else if (type == NewhandLeadInfo.EDragType.TypeAttackPrepare)
            {
                m_MainTexture.material.SetFloat("_TeamDragType", 1);
                blackChangeHero.localPosition = new Vector3(170, 130, posZ);
                blackChangeHero.localScale = new Vector3(326, (blackTop.transform.localPosition.y - blackBottom.transform.localPosition.y), blackChangeHero.localScale.z);
            }

			if (isRound == false)
			{
				fou.localPosition = new Vector3(blackRight.localPosition.x, blackBottom.localPosition.y, posZ);
			}
        }
        else
        {
            // In this branch rect is in world units, so pieces are placed with world positions.
            // The right piece's height is then read back as the local y difference, so its scale
            // stays in the panel's local units.
            rootTrans.transform.position = new Vector3(rect.x + rect.width / 2, rect.y - rect.height / 2, 0);
            m_ObjectCircle.transform.localPosition = new Vector3(rootTrans.transform.localPosition.x, rootTrans.transform.localPosition.y, -posZ) * -1;

            blackTop.position = new Vector3(rect.x, rect.y, 0);
			blackLeft.position = blackTop.position;
			blackBottom.position = new Vector3(blackTop.position.x, blackTop.position.y - rect.height, 0);
			blackRight.position = new Vector3(blackTop.position.x + rect.width, blackTop.position.y, 0);

            float height = blackTop.localPosition.y - blackBottom.localPosition.y;
			blackRight.localScale = new Vector3(blackRight.localScale.x, height, blackRight.localScale.z);
			blackLeftTop.position = new Vector3(blackTop.position.x, blackTop.position.y, 0);

			if (isRound == false)
			{
				// The bottom-right piece receives posZ as a world z here; the rectangular layout
				// below sets its local z to posZ again.
				fou.position = new Vector3(rect.x + rect.width, rect.y - rect.height, posZ);
			}
        }
        // The hole size is taken from the placed pieces in local units, whichever branch set them.
        float textWidth = blackRight.transform.localPosition.x - blackLeft.transform.localPosition.x;
        float textHeight = blackRight.transform.localScale.y;
		
		//圆形放大比例控制
        float xScale = m_ObjectCircle.transform.localScale.x;
        float xYcale = m_ObjectCircle.transform.localScale.y;
        float minSide = Mathf.Min(new float[] { textWidth, textHeight });
		if (isRound)
		{
			cen.localPosition = new Vector3(blackLeftTop.localPosition.x, blackLeftTop.localPosition.y, posZ);
			cen.localScale = new Vector3(textWidth, textHeight, 1);

			#region  小丑shader控制
            // The hole is passed to the material as (left, bottom, right, top), divided by the
            // circle's scale, with half that scale added so the panel origin maps to 0.5. For
            // example, with the root at (0, 0), cen at (-50, 50), a 100 by 100 hole and a 2000 by
            // 2000 circle, the vector is (0.475, 0.475, 0.525, 0.525).
            float yuanXRoot = rootTrans.transform.localPosition.x + cen.localPosition.x + m_ObjectCircle.transform.localScale.x / 2;
            float yuanYRoot = rootTrans.transform.localPosition.y + cen.localPosition.y + m_ObjectCircle.transform.localScale.y / 2;

            Material bgMat = m_MainTexture.material;
            Vector4 bgVec4 = new Vector4(yuanXRoot / m_ObjectCircle.transform.localScale.x, yuanYRoot / m_ObjectCircle.transform.localScale.y - textHeight / m_ObjectCircle.transform.localScale.y, (yuanXRoot / m_ObjectCircle.transform.localScale.x + textWidth / m_ObjectCircle.transform.localScale.x), yuanYRoot / m_ObjectCircle.transform.localScale.y);
            bgMat.SetVector("_mWmHbWbH", bgVec4);
            bgMat.SetFloat("_IsCircleFloat", 1);
			#endregion
		}
		else
		{
			one.localPosition = new Vector3(blackLeftTop.localPosition.x, blackLeftTop.localPosition.y, posZ);
			two.localPosition = new Vector3(blackRight.localPosition.x, blackRight.localPosition.y, posZ);
			thr.localPosition = new Vector3(blackBottom.localPosition.x, blackBottom.localPosition.y, posZ);
			fou.localPosition = new Vector3(fou.localPosition.x, fou.localPosition.y, posZ);
			#region  小丑shader控制
            float yuanXRoot = rootTrans.transform.localPosition.x + one.localPosition.x + m_ObjectCircle.transform.localScale.x / 2;
            float yuanYRoot = rootTrans.transform.localPosition.y + one.localPosition.y + m_ObjectCircle.transform.localScale.y / 2;

            // The rectangular case measures width and height from the corner pieces before
            // building the same kind of (left, bottom, right, top) vector; the round flag is 0
            // instead of 1.
            textWidth = two.localPosition.x - one.localPosition.x;
            textHeight = one.localPosition.y - thr.localPosition.y;
            Material bgMat = m_MainTexture.material;
            Vector4 bgVec4 = new Vector4(yuanXRoot / m_ObjectCircle.transform.localScale.x, yuanYRoot / m_ObjectCircle.transform.localScale.y - textHeight / m_ObjectCircle.transform.localScale.y, (yuanXRoot / m_ObjectCircle.transform.localScale.x + textWidth / m_ObjectCircle.transform.localScale.x), yuanYRoot / m_ObjectCircle.transform.localScale.y);
            bgMat.SetVector("_mWmHbWbH", bgVec4);
            bgMat.SetFloat("_IsCircleFloat", 0);
				#endregion
		}

		

        if (isAnim)
        {
            OpenBlack();
        }
        else
        {
            // Without animation the step completes at once, which advances the manager and removes
            // the animation input blocker.
            OnFinishedOpen();
        }

        // With Scale at 0 these lines keep every x and y and only force each piece's local z to
        // posZ, which overrides the world z of 0 set in the non-local branch.
        float Scale = 0;
        blackLeft.localPosition = new Vector3(blackLeft.localPosition.x + Scale, blackLeft.localPosition.y, posZ);
        blackLeftTop.localPosition = new Vector3(blackLeftTop.localPosition.x + Scale, blackLeftTop.localPosition.y - Scale, posZ);
        blackTop.localPosition = new Vector3(blackTop.localPosition.x, blackTop.localPosition.y - Scale, posZ);
        blackBottom.localPosition = new Vector3(blackBottom.localPosition.x, blackBottom.localPosition.y + Scale, posZ);
        blackRight.localPosition = new Vector3(blackRight.localPosition.x - Scale, blackRight.localPosition.y, posZ);
    }

    void Update()
    {
        if (isPlayAnim == true)
        {
            // Within the delay the collider stays enabled and nothing else changes; the shrinking
            // or growing starts only after m_fTime reaches 0.
            m_fTime -= Time.deltaTime;
            m_BoxCollider.enabled = true;
            if (m_fTime > 0)
                return;
            
            SetCircleState(true);
            // The step decelerates by offsetChange each frame down to offsetMin. With OpenBlack's
            // values (10, 2, 0.2035) the scale goes 8.2035, 6.6105, 5.221 and so on, reaches the
            // 0.02 floor on frame 10, and ends at or below 1 on frame 17. The duration therefore
            // depends on frame rate.
            offsetScale -= offsetChange;
            if (offsetScale <= offsetMin)
            {
                offsetScale = offsetMin;
            }

            if (isPlayOpen)
            {
                scaleMax -= offsetScale;
                if (isPlayTran)
                {
                    rootTrans.alpha = 0;
                }
                else
                {
                    // Alpha rises by 0.25 per frame while opening and falls by 0.25 while closing,
                    // unless the current lead step is marked transparent, which pins it to 0.
                    rootTrans.alpha += 0.25f;
                }

                if (scaleMax <= 1f)
                {
                    scaleMax = 1f;
                    isPlayAnim = false;
                    m_BoxCollider.enabled = false;
                    OnFinishedOpen();
                }
            }
            else
            {
                scaleMax += offsetScale;
                if (isPlayTran)
                {
                    rootTrans.alpha = 0;
                }
                else
                {
                    rootTrans.alpha -= 0.25f;
                }

                // With CloseBlack's values (1, 1.5, 0.06) the steps are 1.44, 1.38, 1.32 and so
                // on; on frame 8 the scale passes 10, is clamped to 10, and OnFinishedClose runs.
                if (scaleMax > 10)
                {
                    scaleMax = 10;
                    isPlayAnim = false;
                    m_BoxCollider.enabled = false;
                    OnFinishedClose();
                }
            }
            rootTrans.transform.localScale = new Vector3(scaleMax, scaleMax, 1);
        }
    }

    /// <summary>
    /// Time-based form of the Update stepping: at most 10 steps 0.05 seconds apart, ignoring
    /// m_fTime and the collider. It moves only while isPlayAnim is true and applies the new scale
    /// after each wait.
    /// </summary>
    IEnumerator PlayAnimation()
    {
        int Index = 0;
        while (Index < 10)
        {
            if (isPlayAnim == true)
            {
                offsetScale -= offsetChange;
                if (offsetScale <= offsetMin)
                {
                    offsetScale = offsetMin;
                }

                if (isPlayOpen)
                {
                    scaleMax -= offsetScale;
                    if (isPlayTran)
                    {
                        rootTrans.alpha = 0;
                    }
                    else
                    {
                        rootTrans.alpha += 0.25f;
                    }

                    if (scaleMax <= 1f)
                    {
                        scaleMax = 1f;
                        isPlayAnim = false;
                        OnFinishedOpen();
                    }
                }
                else
                {
                    scaleMax += offsetScale;
                    if (isPlayTran)
                    {
                        rootTrans.alpha = 0;
                    }
                    else
                    {
                        rootTrans.alpha -= 0.25f;
                    }

                    if (scaleMax > 10)
                    {
                        scaleMax = 10;
                        isPlayAnim = false;
                        OnFinishedClose();
                    }
                }
                yield return new WaitForSeconds(0.05f);
                rootTrans.transform.localScale = new Vector3(scaleMax, scaleMax, 1);

            }
            Index++;

        }
    }

    /// <summary>
    /// Starts an animation for Update to run: it activates the animation input blocker, takes the
    /// start delay and transparent flag from the manager's current lead info, and sets the starting
    /// alpha (0 to open, 1 to close).
    /// </summary>
    private void SetAnimValue(bool isPlayOpen, float scaleMax, float offsetScale, float offsetChange)
    {
        CanControlScreenAnimation(false);
        isPlayAnim = true;
        this.isPlayOpen = isPlayOpen;
        this.scaleMax = scaleMax;
        this.offsetScale = offsetScale;
        this.offsetChange = offsetChange;

        m_fTime = NewhandLeadManager.GetInstance().CurrNewHandLeadInfo.m_TimeDelay;

        offsetMin = 0.02f;
        if (isPlayOpen == true)
        {
            rootTrans.alpha = 0;
        }
        else
        {
            rootTrans.alpha = 1;
        }

        if (NewhandLeadManager.GetInstance().CurrNewHandLeadInfo.mIsTransparentCurr == 1)
        {
            isPlayTran = true;
        }
        else
        {
            isPlayTran = false;
        }
    }

    public void OpenBlack()
    {
        // Open starts at 10 times scale and shrinks to 1; CloseBlack starts at 1 and grows past
        // 10.
        SetAnimValue(true, 10f, 2f, 0.2035f);
    }

    public void CloseBlack()
    {
        SetAnimValue(false, 1f, 1.5f, 0.06f);
    }

    private void OnFinishedOpen()
    {
        // Both completions remove the animation blocker. Open completion calls
        // OperationByStep(false), while close completion reports the step finished through
        // ButtonNextStepFinish.
        NewhandLeadManager.GetInstance().OperationByStep(false);
        CanControlScreenAnimation(true);
    }

    private void OnFinishedClose()
    {
        NewhandLeadManager.GetInstance().ButtonNextStepFinish();
        CanControlScreenAnimation(true);
    }

    private void ShowTransparent(bool isTransparent)
    {
        float alpha = 0f;
        if (isTransparent)
        {
            m_MainTexture.alpha = alpha;
        }
        else
        {
            m_MainTexture.alpha = m_fApha;
        }
    }

    /// <summary>
    /// 设置箭头
    /// </summary>
    public void SetArrow(Vector3 position, Vector3 euler, bool isLocal, bool isByBlack, float blackHeight = 0)
    {
        int value = 40;
        if (position == Vector3.zero && isLocal == true)
        {
            spriteArrow.gameObject.SetActive(false);
            return;
        }
        else
        {
            spriteArrow.gameObject.SetActive(true);
        }

        if (isLocal)
        {
            spriteArrow.localPosition = new Vector3(position.x, position.y, posOtherZ);
        }
        else
        {
            // Converts blackHeight from world to local units by reading the local y at world
            // heights 0 and blackHeight; the difference is the same height in the parent's local
            // space.
            spriteArrow.position = Vector3.zero;
            float localY1 = spriteArrow.localPosition.y;

            spriteArrow.position = new Vector3(0, blackHeight, 0);
            float localY2 = spriteArrow.localPosition.y;
            blackHeight = Mathf.Abs(localY2 - localY1);

            spriteArrow.position = new Vector3(position.x, position.y, 0);
            // In the world branch the arrow is first lowered by value (40); the isByBlack step
            // adds the 40 back.
            spriteArrow.localPosition = new Vector3(spriteArrow.localPosition.x, spriteArrow.localPosition.y - value, posOtherZ);
        }
       
        if (isByBlack)
        {
            float height = 0;
            try
            {
                // Half the arrow's height comes from its UISprite; if that lookup throws, half the
                // y scale of a nested child three levels down is used instead.
                height = spriteArrow.GetComponent<UISprite>().sprite.inner.height / 2;
            }
            catch (Exception)
            {
                height = spriteArrow.GetChild(0).GetChild(0).GetChild(0).localScale.y / 2;
            }

            // If the arrow's top would pass local y 400, it is flipped (z rotation 180) and moved
            // the other way by its half height plus blackHeight. For example, a local arrow at y
            // 390 with half height 30 and blackHeight 0 ends at 390 - 30 + 40 = 400.
            if (spriteArrow.localPosition.y + height > 400)
            {
                height = -height - blackHeight;
                euler.z = 180;
            }
            spriteArrow.localPosition = new Vector3(spriteArrow.localPosition.x, spriteArrow.localPosition.y + height + value, posOtherZ);
        }
        
        spriteArrow.localEulerAngles = euler;
        if (spriteArrow.GetComponent<TweenPosition>())
        {
            // The bob tween runs from the final position 20 units along the arrow's up, which is
            // read after the rotation, so a flipped arrow bobs the other way.
            spriteArrow.GetComponent<TweenPosition>().from = spriteArrow.localPosition;
            spriteArrow.GetComponent<TweenPosition>().to = spriteArrow.localPosition + spriteArrow.up * 20;
        }
    }

    /// <summary>
    /// 设置广告位
    /// </summary>
    public void SetAdvert(string fileName, Vector3 position, int triggerType)
    {
        // fileName must be non-null; an empty name hides the advert. Otherwise triggerType 1 shows
        // the buy and cancel buttons and any other value hides them.
        if (fileName.Equals(string.Empty))
        {
            textureAdvert.gameObject.SetActive(false);
            return;
        }

        if (triggerType == 1)
        {
            SetAdvertButton(true);
            btnBuy.transform.localPosition = new Vector3(btnBuy.transform.localPosition.x, btnBuy.transform.localPosition.y, posOtherZ);
            btnCancel.transform.localPosition = new Vector3(btnCancel.transform.localPosition.x, btnCancel.transform.localPosition.y, posOtherZ);
        }
        else
        {
            SetAdvertButton(false);
        }

        textureAdvert.localPosition = new Vector3(position.x, position.y, posOtherZ + 75);
        // The texture is loaded by name from a fixed Resources folder; the result is null when
        // nothing matches the name.
        Texture texure = Resources.Load("NewUI/Texture/NewhandLead/" + fileName, typeof(Texture)) as Texture;
        textureAdvert.GetComponent<UITexture>().material.mainTexture = texure;
        textureAdvert.gameObject.SetActive(true);
    }

    public void SetAdvertButton(bool isShow)
    {
        btnBuy.SetActive(isShow);
        btnCancel.SetActive(isShow);
    }

    public void ShowWhich(bool isShowBlack, bool isTransparent, bool isShowOthers, bool isShowAdvert)
    {

        // Uses a zero rect in world mode with automatic shape, so the round centre piece is used.
        // When isShowBlack is true, this path also calls OnFinishedOpen and so advances the
        // manager.
        SetBlack(new Rect(0, 0, 0, 0), isShowBlack, isTransparent, false, NewhandLeadInfo.EDragType.TypeNone, false, -1);
        ShowOther(isShowOthers, isShowAdvert);
    }

    public void ShowOther(bool isShowOthers, bool isShowAdvert)
    {
        texturePerson.gameObject.SetActive(isShowOthers);
        spriteText.gameObject.SetActive(isShowOthers);
        spriteArrow.gameObject.SetActive(isShowOthers);
        objHandParent.gameObject.SetActive(isShowOthers);
        labelName.gameObject.SetActive(isShowOthers);
        labelContent.gameObject.SetActive(isShowOthers);
        textureAdvert.gameObject.SetActive(isShowAdvert);
    }

    public void SetHand(Vector3 positionBegin, Vector3 positionEnd)
    {
        // Both positions at zero hide the hand; otherwise any running hand loop and every active
        // iTween in the scene are stopped before a new loop starts.
        if (positionBegin == Vector3.zero && positionEnd == Vector3.zero)
        {
            objHandParent.SetActive(false);
            return;
        }

        objHandParent.transform.localPosition = positionBegin;
        objHandParent.SetActive(true);
        spriteHand.gameObject.SetActive(true);
        spriteHandDrag.SetActive(false);

        StopCoroutine("HandAnimationStart");
        StopCoroutine("HandAnimationGo");
        iTween.Stop();

        handPosBegin = new Vector3(positionBegin.x, positionBegin.y, posOtherZ);
        handPosEnd = new Vector3(positionEnd.x, positionEnd.y, posOtherZ);
        // Started by name so that StopCoroutine with the same name can cancel it on the next
        // SetHand call.
        StartCoroutine("HandAnimationStart");
    }

    public void WaitForUI(string uiName, float seconds)
    {
        StartCoroutine(ToUI(uiName, seconds));
    }

    private IEnumerator ToUI(string uiName, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        UIManager.GetIns().ShowUI(uiName, null);
    }

    public void WaitForEffect(float time, GameObject obj)
    {
        StartCoroutine(EffectMiddle(time, obj));
    }

    /// <summary>
    /// Shows the transparent overlay with nothing else on it, and keeps the manager's isFinish
    /// false for the given time.
    /// </summary>
    private IEnumerator EffectMiddle(float time, GameObject obj)
    {
        ShowWhich(true, true, false, false);
        NewhandLeadManager.GetInstance().isFinish = false;
        yield return new WaitForSeconds(time);
        NewhandLeadManager.GetInstance().isFinish = true;
    }

    private IEnumerator HandAnimationStart()
    {
        // One cycle: show the first tap frame, wait 0.3 seconds, jump back to the start point,
        // then HandAnimationGo switches to the second frame and moves the hand to the end point.
        // The tween's completion calls HandAnimationStart by name, so the cycle repeats until
        // SetHand stops it.
        spriteHand.GetComponent<UISprite>().spriteName = "点击1";
        yield return new WaitForSeconds(0.3f);
        objHandParent.transform.localPosition = handPosBegin;
        StartCoroutine("HandAnimationGo");
    }

    private IEnumerator HandAnimationGo()
    {
        yield return new WaitForSeconds(0.3f);
        spriteHand.GetComponent<UISprite>().spriteName = "点击2";
        Hashtable args = new Hashtable();
        // handPosEnd is a local position; the manager converts it to a world position for the
        // iTween move, which runs for 1 second after a 0.3 second delay.
        args.Add(iTween.Position, NewhandLeadManager.GetInstance().GetWorldPosition(handPosEnd));
        args.Add(iTween.Delays, 0.3f);
        args.Add(iTween.Times, 1);
        args.Add(iTween.OnCompleteTarget, gameObject);
        args.Add(iTween.OnComplete, "HandAnimationStart");
        iTween.MoveTo(objHandParent, args);
    }

    public void ExecuteWhenLogin()
    {
        StartCoroutine(WaitForResetScreen());
    }

    private IEnumerator WaitForResetScreen()
    {
        yield return new WaitForSeconds(1);
        // Removes the general input blocker one second after login.
        CanControlScreen(true);
    }

    public void CanControlScreen(bool can)
    {
        screenTransparent.transform.localPosition = new Vector3(0, 0, posOtherZ);
        // Active blocker means no input, so can true hides it; it sits at posOtherZ.
        screenTransparent.SetActive(!can);
    }

    public void CanTriggerScreen(bool can)
    {
        UIDebug.LogWarning("是否开启全屏触发：" + can);
        // Opposite polarity to the other two blockers: can true activates this full-screen
        // trigger, placed 20 units further along z than posOtherZ.
        screenTransparentTrigger.transform.localPosition = new Vector3(0, 0, posOtherZ + 20);
        screenTransparentTrigger.SetActive(can);
    }

    public void CanControlScreenAnimation(bool can)
    {
        UIDebug.LogWarning("压黑是否可以控制屏幕：" + can);
        // Placed 20 units below posOtherZ on z and active while an open or close animation runs,
        // since SetAnimValue passes false here.
        screenTransparentAnimation.transform.localPosition = new Vector3(0, 0, posOtherZ - 20);
        screenTransparentAnimation.SetActive(!can);
    }

    public void NotControlOne()
    {
        // Restarting by name means repeated calls extend the 3-second input block from the latest
        // call instead of stacking.
        StopCoroutine("WaitForOne");
        StartCoroutine("WaitForOne");
    }

    private IEnumerator WaitForOne()
    {
        m_BoxCollider.enabled = true;
        yield return new WaitForSeconds(3);
        m_BoxCollider.enabled = false;
    }
}
