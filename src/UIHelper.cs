/*
 * A grab bag of static helpers, on a MonoBehaviour, for NGUI screens. It finds, hides, recolours
 * and destroys child objects; decodes card ids; builds sprites, labels and materials for card
 * heads and role art; turns reward strings into DialogAwardInfo lists; and runs the buy prompts.
 * Head icons go through SetHeadIconSprite, which calls SetSprite and then SetHeadFX. Reward panels
 * go through SetDialogAward, which first merges entries with UnionAward and then hands the list to
 * a UIDialogAwardList. Shared static state holds lazily loaded prefab handles, the most recent
 * pooled instances and dialog indices. ShowTaskDialogSelect stores mTaskID and mTaskDialogIndex,
 * and its registered callback reads them later.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using LitJson;
using Assets.Script.Item;
using Assets.Script.Bag;
using UnityEngine;
using SanGuo.Common;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Friend;
using Assets.Script.Controls.NewUICode.Fight;
using Assets.Script.Item.Model;
using Object = UnityEngine.Object;


public class UIHelper : MonoBehaviour
{
    /// <summary>
    /// Called with a null argument when the player confirms the recharge prompt handled by
    /// OnDialogSelect. It is then cleared after any answer to that prompt, so a listener fires at
    /// most once per prompt.
    /// </summary>
    public static Delegate_Recharge EvnRecharge;

    public static string szHeadAtlasPath = "image/character_head/";
    /// <summary>
    /// Loaded once when the class is first initialised and reused as the template whenever
    /// SetHeadFX needs to create a missing effect; a null load surfaces only later, at Instantiate.
    /// </summary>
    static GameObject objGuiJiang = (GameObject)Resources.Load("Effect/FX GuiJiang");
    static GameObject objShanKa = (GameObject)Resources.Load("Effect/FX ShanKa");

    /// <summary>
    /// Compared by OnDialogSelect against the index a dialog answer carries; the shown code never
    /// assigns it, so the callback responds to index 0.
    /// </summary>
    private static int mDialogIndex = 0;
    private static int mPowerDialogIndex = 0;
    private static int mTaskDialogIndex = 0;
    /// <summary>
    /// Stored by ShowTaskDialogSelect and read by OnTaskDialogSelect, so it must be set before the
    /// prompt is answered.
    /// </summary>
    private static int mTaskID = 0;
    /// <summary>
    /// Cache for GetFontHuayan; stays null until the first call and then holds the loaded font for
    /// the life of the process.
    /// </summary>
    private static UIFont m_Font = null;

    #region 新UI函数  以NewUI为前缀
    #region 根据索引获取新卡牌类型(步兵,弓兵,骑兵,谋士)
    /// <summary>
    /// Maps a profession index to an EmSoldierType value, which is not the identity: 1 gives
    /// Infantry (2), 2 gives Rider (1), 4 gives Archer (5), 5 gives Counsellor (4). Any other
    /// input, 3 included, gives -1, so callers must handle that sentinel.
    /// </summary>
    public static int GetNewEmSoliderType(int i)
    {
        int type = 0;

        switch (i)
        {
            case 1:
                {
                    type = (int)UIHelper.EmSoldierType.Infantry;
                    break;
                }
            case 2:
                {
                    type = (int)UIHelper.EmSoldierType.Rider;
                    break;
                }
            case 4:
                {
                    type = (int)UIHelper.EmSoldierType.Archer;
                    break;
                }
            case 5:
                {
                    type = (int)UIHelper.EmSoldierType.Counsellor;
                    break;
                }
            default:
                {
                    type = -1;
                    break;
                }
        }

        return type;
    }
    #endregion

    #region 返回武将的id
    public static int GetCardIdWhitchHaveFuJiang(int id)
    {
        // Integer division followed by multiplication clears the last decimal digit, for example
        // 1234567 becomes 123456 and then 1234560; negative ids truncate toward zero.
        id = id / 10;
        id = id * 10;
        return id;
    }
    #endregion

    #region 根据名字获取子对象
    public static GameObject GetChildByName(GameObject parent, string szComponentName, string szName)
    {
        // Matching is by exact name on objects that carry the named component type.
        // GetComponentsInChildren includes parent itself and skips inactive objects, and the first
        // hit in that order wins. An unrecognised component name returns null straight away.
        if (szComponentName == "UISlicedSprite")
        {
            UISlicedSprite[] tempObjArray = parent.GetComponentsInChildren<UISlicedSprite>();
            foreach (UISlicedSprite child in tempObjArray)
            {
                if (child.gameObject.name == szName)
                {
                    return child.gameObject;
                }
            }
        }
        else if (szComponentName == "UITexture")
        {
            UITexture[] tempObjArray = parent.GetComponentsInChildren<UITexture>();
            foreach (UITexture child in tempObjArray)
            {
                if (child.gameObject.name == szName)
                {
                    return child.gameObject;
                }
            }
        }
        else if (szComponentName == "UILabel")
        {
            UILabel[] tempObjArray = parent.GetComponentsInChildren<UILabel>();
            foreach (UILabel child in tempObjArray)
            {
                if (child.gameObject.name == szName)
                {
                    return child.gameObject;
                }
            }
        }

        return null;
    }

    //获取GameObject所有的子对象
    public static List<GameObject> GetAllChildren(GameObject parent)
    {
        // Returns direct children only, in sibling order; grandchildren are not included.
        List<GameObject> childrenList = new List<GameObject>();

        for (int i = 0; i < parent.transform.GetChildCount(); ++i)
        {
            GameObject obj = parent.transform.GetChild(i).gameObject;
            childrenList.Add(obj);
        }

        return childrenList;
    }

    //获取GameObject所有的子对象
    public static void GetAllChildren(GameObject parent, ref List<GameObject> list, bool bShow = true)
    {
        // Depth-first walk over every descendant of parent, excluding parent itself. Each child is
        // appended after its own descendants. With bShow true nothing is filtered. With bShow
        // false an inactive child is skipped together with its whole subtree. Items are appended
        // to list, so callers pass an empty list unless they want to accumulate.
        for (int i = 0; i < parent.transform.GetChildCount(); ++i)
        {
            GameObject obj = parent.transform.GetChild(i).gameObject;
            if (bShow == false)
            {
                if (obj.activeSelf == bShow) continue;
            }
            GetAllChildren(obj, ref list, bShow);
            list.Add(obj);
        }
    }
    #endregion


    #region 根据名字查找对象，是否从子对象里面查找
    public static GameObject GetChildByName(GameObject parent, string szName, bool bFindInChildren = false, bool bLowerDiff = false)
    {
        for (int i = 0; i < parent.transform.GetChildCount(); ++i)
        {
            GameObject child = parent.transform.GetChild(i).gameObject;
            // With bLowerDiff false both names are lowered, so "Btn" matches "btn"; with
            // bLowerDiff true the match is exact.
            if (bLowerDiff == false)
            {
                if (child.name.ToLower() == szName.ToLower())
                {
                    return child;
                }
            }
            else
            {
                if (child.name == szName)
                {
                    return child;
                }
            }

            // The nested call searches only the direct children of this child, always
            // case-insensitively, so the search reaches at most two levels below parent. The
            // result is returned before the next sibling is examined.
            if (bFindInChildren)
            {
                int nChildCount = child.transform.GetChildCount();
                for (int j = 0; j < nChildCount; ++j)
                {
                    GameObject obj = GetChildByName(child, szName, false, false);
                    if (obj != null)
                    {
                        return obj;
                    }
                }
            }

        }
        return null;
    }
    #endregion

    #region  含有名字的
    public static List<GameObject> GetChildListByName(GameObject parent, string szName)
    {
        // Exact, case-sensitive comparison over direct children only; duplicates with the same
        // name all appear, in sibling order.
        List<GameObject> childrenList = new List<GameObject>();
        for (int i = 0; i < parent.transform.GetChildCount(); ++i)
        {
            GameObject child = parent.transform.GetChild(i).gameObject;
            if (child.name == szName)
            {
                childrenList.Add(child);
            }
        }

        return childrenList;
    }
    #endregion

    #region  销毁含有名字子物体
    public static void DestroyChildren(GameObject parent, string szName = "")
    {
        if (parent == null)
        {
            return;
        }

        // The loop relies on GameObject.Destroy deferring removal to the end of the frame, so
        // childCount and the indices stay stable while it runs. An empty szName destroys every
        // direct child; otherwise only children whose name contains szName as a substring are
        // destroyed.
        for (int i = 0; i < parent.transform.GetChildCount(); ++i)
        {
            GameObject child = parent.transform.GetChild(i).gameObject;

            if (szName != string.Empty)
            {
                if (child.name.Contains(szName))
                {
                    GameObject.Destroy(child);
                }
            }
            else
            {
                GameObject.Destroy(child);
            }
        }
    }
    #endregion

    #region  分离子物体
    public static void DetachChildren(GameObject parent)
    {
        if (parent == null)
        {
            return;
        }
        if (parent.transform.GetChildCount() != 0)
        {
            // Unparents every direct child, leaving them as scene root objects rather than
            // destroying them.
            parent.transform.DetachChildren();
        }

    }
    #endregion


    #region  隐藏所有子对象，只显示其中一个
    /// <summary>
    /// 隐藏所有子对象，只显示其中一个
    /// </summary>
    public static void ShowChildOnly(GameObject go, string szChild)
    {
        // Only direct children are collected. Each direct child whose name differs from szChild
        // is hidden, and deeper descendants keep their own visibility.
        List<GameObject> children = GetAllChildren(go);
        for (int i = 0; i < children.Count; ++i)
        {
            if (szChild == children[i].name)
            {
                children[i].SetActive(true);
            }
            else
            {
                children[i].SetActive(false);
            }
        }
    }
    #endregion

    #region  隐藏第一级子对象,之后的子对象可见性保持不变
    public static void HideAllChild(GameObject go)
    {
        // Only the direct children are hidden; since their descendants keep their own activeSelf,
        // reactivating a child restores its subtree as it was.
        List<GameObject> children = GetAllChildren(go);
        for (int i = 0; i < children.Count; ++i)
        {
            children[i].SetActive(false);
        }
    }
    #endregion

    #region 加载贴图
    public static Texture2D LoadTextureById(int nImgId, ResUse use = ResUse.EmNormal)
    {
        Texture2D tex2d = null;
        // Any exception from the name lookup or the cache load, including a failed cast, is
        // swallowed, so a missing image simply yields null.
        try
        {
            string szTex = OldResourcesManger.GetInst().GetImageName(nImgId, true);
            tex2d = (Texture2D)ResourceManager.GetIns().LoadCacheRes(szTex, use, ResType.EmTexture);
        }
        catch
        {
        }

        return tex2d;
    }

    /// <summary>
    /// Same swallowing behaviour as LoadTextureById, but the caller supplies the resource path
    /// directly; SetRoleTexture relies on the null result for textures that do not exist.
    /// </summary>
    public static Texture2D LoadTextureByName(string textureName, ResUse use = ResUse.EmNormal)
    {
        Texture2D tex2d = null;
        try
        {
            tex2d = (Texture2D)ResourceManager.GetIns().LoadCacheRes(textureName, use, ResType.EmTexture);
        }
        catch
        {
        }

        return tex2d;
    }
    #endregion


    #region 获得国家名(Wei,Shu, Wu, QunXiong)
    public static string GetCountrySpriteName(int nCountry)
    {
        // Nation values not listed in the switch fall through and return an empty string.
        string szCounty = string.Empty;
        switch ((E_SoldierNationType)nCountry)
        {
            case E_SoldierNationType.Wei:
                {
                    szCounty = "魏国";
                    break;
                }
            case E_SoldierNationType.Shu:
                {
                    szCounty = "蜀国";
                    break;
                }
            case E_SoldierNationType.Wu:
                {
                    szCounty = "吴国";
                    break;
                }
            case E_SoldierNationType.QunXiong:
                {
                    szCounty = "群雄";
                    break;
                }
        }

        return szCounty;
    }
    #endregion

    #region 得到卡牌阵营
    public static int GetCardCounty(NewCardInfo info)
    {
        return info.mNation;
    }
    #endregion

    #region 得到Star资源名字(StarOne, StarTwo, StarThree, StarFour, StarFive, Blank)
    #region  根据卡牌id 获得星级资源  0-3     3-6    6-9  9

    /// <summary>
    /// The star level is the last decimal digit of the card id: 1234567 gives 7, or 8 when
    /// isStartByOne is set.
    /// </summary>
    public static int GetCardStar(int nCardId, bool isStartByOne = false)
    {
        return isStartByOne ? nCardId % 10 + 1 : nCardId % 10;
    }

    //得到卡牌编号, 剔除星级
    public static int GetCardID(int nCardId)
    {
        // Drops the last digit through float division and floor, for example 1234567 gives 123456.
        return Mathf.FloorToInt((float)nCardId / 10f);

    }

    /// <summary>
    /// 卡牌最高达到的星级
    /// </summary>
    /// <param name="nCardId"></param>
    /// <returns></returns>
    public static int GetCardStarMax(int nCardId)
    {
        // Returns -1 when the card template is unknown, so callers can tell a missing card from a
        // valid maximum.
        NewCardInfo info = NewCardManager.GetInst().GetCard(nCardId);
        if (info != null)
        {
            return info.mReliveMax;
        }

        return -1;
    }

    public static CardQuality GetQualityFromStar(int nstar)
    {
        // Bands are 1-3 Green, 4-6 Blue, 7-9 Violet; 0, negative values and 10 or more all fall to
        // White.
        if (nstar >= 1 && nstar < 4)
        {
            return CardQuality.Green;
        }
        else if (nstar >= 4 && nstar < 7)
        {
            return CardQuality.Blue;
        }
        else if (nstar >= 7 && nstar < 10)
        {
            return CardQuality.Violet;
        }

        return CardQuality.White;
    }
    public static bool IsHeroCard(int mCardID)
    {
        // Integer division by one million equals 1 only for ids 1000000 through 1999999.
        if (mCardID / 1000000 == 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// nStarNum是初始星级
    /// nStarNum2是最高星级
    /// </summary>
    /// <param name="nStarNum"></param>
    /// <param name="nStarNum2"></param>
    public static void SetStarBar(GameObject go, int nStarNum, int nStarNum2)
    {
        // Silently does nothing when the object has no StarUI component.
        StarUI _script = go.GetComponent<StarUI>();
        if (_script != null)
        {
            _script.InitStar(nStarNum, nStarNum2);
        }
    }

    #endregion
    #endregion

    #region 改变对象为灰色,和变为原先的颜色
    public static void ChangeGameObjectDisable(GameObject gb, bool bGrey = true)
    {
        List<GameObject> children = new List<GameObject>();
        // bShow is left at true, so hidden descendants are recoloured too, while gb itself is not
        // touched.
        GetAllChildren(gb, ref children);

        for (int i = 0; i < children.Count; ++i)
        {
            // Only the first matching widget type on each object is recoloured, checked in the
            // order UISprite, UISlicedSprite, UITexture, UILabel; white is treated as the original
            // colour when bGrey is false.
            if (children[i].GetComponent<UISprite>() != null)
            {
                if (bGrey)
                {
                    children[i].GetComponent<UISprite>().color = Color.grey;
                }
                else
                {
                    children[i].GetComponent<UISprite>().color = Color.white;
                }
            }
            else if (children[i].GetComponent<UISlicedSprite>() != null)
            {
                if (bGrey)
                {
                    children[i].GetComponent<UISlicedSprite>().color = Color.grey;
                }
                else
                {
                    children[i].GetComponent<UISlicedSprite>().color = Color.white;
                }
            }
            else if (children[i].GetComponent<UITexture>() != null)
            {
                if (bGrey)
                {
                    children[i].GetComponent<UITexture>().color = Color.grey;
                }
                else
                {
                    children[i].GetComponent<UITexture>().color = Color.white;
                }
            }
            else if (children[i].GetComponent<UILabel>() != null)
            {
                if (bGrey)
                {
                    children[i].GetComponent<UILabel>().color = Color.grey;
                }
                else
                {
                    children[i].GetComponent<UILabel>().color = Color.white;
                }
            }
        }
    }
    #endregion

    #region 创建图片文字, 必须要求图片尺寸一样大, 宽度可以不一样
    public static GameObject CreateSpriteText(string szText, string szAtlas, string szPreName)
    {
        // Builds one left-pivoted UISprite per character, then centres the row. For sprite widths
        // 20 and 30 the first pass places them at x 0 and 20 with a total of 50, and the second
        // pass shifts them to -25 and -5.
        GameObject obj = new GameObject();
        obj.name = "SpriteText";
        obj.transform.localScale = new Vector3(1, 1, 1);

        float fTotalWidth = 0;
        for (int i = 0; i < szText.Length; ++i)
        {
            string szFlag = szText.Substring(i, 1);
            GameObject tempObj = new GameObject();
            // The child name joins the character and its index so that repeated characters stay
            // distinct; the second pass finds them again by this name.
            tempObj.name = szFlag + i.ToString();
            tempObj.transform.parent = obj.transform;
            UISprite _script = tempObj.AddComponent<UISprite>();
            _script.atlas = (UIAtlas)Resources.Load(szAtlas, typeof(UIAtlas));
            if (_script.atlas != null)
            {
                string szSpirteName = szPreName + szFlag;
                _script.spriteName = szSpirteName;
                _script.pivot = UIWidget.Pivot.Left;
                tempObj.transform.localPosition = new Vector3(fTotalWidth, 0, 0);
                // NGUI sprites here are sized through localScale, so the scale is set to the atlas
                // sprite's inner pixel size; a missing atlas leaves that child unplaced and
                // unscaled, and it adds no width.
                tempObj.transform.localScale = new Vector3(_script.sprite.inner.width, _script.sprite.inner.height, 1);
                fTotalWidth += _script.sprite.inner.width;
            }
        }


        for (int i = 0; i < szText.Length; ++i)
        {
            string szFlag = szText.Substring(i, 1);
            // This two-argument call binds to the name overload with case-insensitive matching on
            // direct children.
            GameObject tempObj = UIHelper.GetChildByName(obj, szFlag + i.ToString());
            if (tempObj != null)
            {
                tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x - fTotalWidth / 2, 0, 0);
            }
        }

        return obj;
    }

    #endregion


    #region 设置sprite图片信息
    public static void SetSprite(UISprite sp, string szAtlas, string szSprite)
    {
        if (sp == null)
        {
            return;
        }

        // The atlas is loaded from Resources on every call; if the path is wrong the sprite still
        // receives a null atlas together with the new sprite name.
        UIAtlas atlas = (UIAtlas)Resources.Load(szAtlas, typeof(UIAtlas));
        if (sp != null)
        {
            sp.atlas = atlas;
            sp.spriteName = szSprite;
        }
    }
    #endregion

    #region 设置头像特殊显示
    ///将卫弋headID转换成相应的卡牌类型
    public static void SetHeadFX(GameObject go, int nHeadId)
    {
        // Card type 2 shows or creates the "Gui Jiang FX" sibling and type 3 the "Shan Ka FX"
        // sibling; any other type hides both if they exist. Effects are attached to go's parent,
        // not to go.
        int nCardType = NewCardManager.GetInst().GetCardTypeByHeadId(nHeadId);
        // Derives the effect scale from the head's x scale: a scale of 100 gives 100 * 0.01 = 1,
        // then 10/9 ≈ 1.111, then 100/108 ≈ 1.029.
        float fSpaceRate = (go.transform.localScale.x * 0.01f * 10 / 9 * 100 / 108);
        GameObject objFX = null;
        if (nCardType == 2)
        {
            try
            {
                // FindChild returns null when the effect is absent, so reading .gameObject throws
                // and control moves to the catch block, which creates the effect; an existing
                // effect is just reactivated.
                objFX = go.transform.parent.FindChild("Gui Jiang FX").gameObject;
                objFX.SetActive(true);
            }
            catch
            {
                GameObject obj = (GameObject)GameObject.Instantiate(objGuiJiang);
                obj.transform.parent = go.transform.parent;
                // The effect sits one unit in front of the head on z; the other effect uses four
                // units, so each has its own draw order relative to the head.
                obj.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, go.transform.localPosition.z - 1f);
                obj.transform.localScale = new Vector3(fSpaceRate, fSpaceRate, 1);
                obj.name = "Gui Jiang FX";

            }
        }
        else if (nCardType == 3)
        {
            try
            {
                objFX = go.transform.parent.FindChild("Shan Ka FX").gameObject;
                objFX.SetActive(true);
            }
            catch
            {
                GameObject obj = (GameObject)GameObject.Instantiate(objShanKa);
                obj.transform.parent = go.transform.parent;
                obj.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, go.transform.localPosition.z - 4f);
                obj.transform.localScale = new Vector3(fSpaceRate, fSpaceRate, 1);
                obj.name = "Shan Ka FX";
            }
        }
        else
        {
            try
            {
                var temp = go.transform.parent.FindChild("Gui Jiang FX");

                if (temp != null)
                {
                    temp.gameObject.SetActive(false);
                }
            }
            catch
            {
            }
            try
            {
                var temp = go.transform.parent.FindChild("Shan Ka FX");

                if (temp != null)
                {
                    temp.gameObject.SetActive(false);
                }
            }
            catch
            {
            }
        }
    }



    /// <summary>
    /// 设置头像图片信息
    /// </summary>
    public static bool SetHeadIconSprite(GameObject go, int nHeadId)
    {
        if (go == null)
        {
            return false;
        }

        // Returns false without touching the sprite when no image record exists. The sprite is
        // looked up on go first and then among its children, and the atlas path is the image
        // folder plus the head atlas name.
        ImageInfo info = OldResourcesManger.GetInst().GetImage(nHeadId);
        if (info != null)
        {
            UISprite sp = go.GetComponent<UISprite>();
            if (sp == null)
            {
                sp = go.GetComponentInChildren<UISprite>();
            }
            string szAtlas = info.mImagePath + "/" + info.mHeadAtlas;
            SetSprite(sp, szAtlas, info.mImageName);
            SetHeadFX(go, nHeadId);
            return true;
        }

        return false;

    }

    public static bool SetHeadIconGreySprite(GameObject go, int nHeadId)
    {
        if (go == null)
        {
            return false;
        }

        ImageInfo info = OldResourcesManger.GetInst().GetImage(nHeadId);
        if (info != null)
        {
            UISprite sp = go.GetComponent<UISprite>();
            if (sp == null)
            {
                sp = go.GetComponentInChildren<UISprite>();
            }
            // Same as SetHeadIconSprite except that the atlas name takes a "_hui" suffix, which
            // picks a separate atlas holding the same sprite names.
            string szAtlas = info.mImagePath + "/" + info.mHeadAtlas + "_hui";

            SetSprite(sp, szAtlas, info.mImageName);
            SetHeadFX(go, nHeadId);
            return true;
        }

        return false;

    }
    #endregion

    #region 设置下拉选项卡-选择卡牌头像时的框显示(白绿蓝紫)
    public static string SetHeadFrameSprite(E_CardReliveMax cardQuality)
    {
        string spriteName = string.Empty;
        // Quality C, B, A and S map to four frame sprites; any other value gets the generic item
        // frame.
        switch (cardQuality)
        {
            case E_CardReliveMax.C:
                spriteName = "头像显示框白";
                break;
            case E_CardReliveMax.B:
                spriteName = "头像显示框绿";
                break;
            case E_CardReliveMax.A:
                spriteName = "头像显示框蓝";
                break;
            case E_CardReliveMax.S:
                spriteName = "头像显示框紫";
                break;
            default:
                spriteName = "道具框";
                break;
        }

        return spriteName;
    }
    #endregion

    #region 品质决定头像颜色(白绿蓝紫)
    public static string GetQualityColor(E_CardReliveMax quality)
    {
        string color = string.Empty;
        // Returns an NGUI inline colour tag meant to be prefixed to label text; unknown qualities
        // use white, the same as C.
        switch (quality)
        {
            case E_CardReliveMax.C:
                color = "[FFFFFF]";
                break;
            case E_CardReliveMax.B:
                color = "[00FF00]";
                break;
            case E_CardReliveMax.A:
                color = "[518cdd]";
                break;
            case E_CardReliveMax.S:
                color = "[FF00FF]";
                break;
            default:
                color = "[FFFFFF]";
                break;
        }

        return color;
    }
    #endregion

    #region 设置人物贴图
    public static void SetRoleTexture(UITexture tex, int nImgId, ResUse use = ResUse.EmNormal)
    {
        // Resolves the image id to a resource name and defers to the string overload; an empty
        // name makes that overload do nothing.
        string szTex = OldResourcesManger.GetInst().GetImageName(nImgId, true);
        SetRoleTexture(tex, szTex, use);
    }

    public static void SetRoleTexture(UITexture tex, string szRoleImage, ResUse use = ResUse.EmNormal)
    {
        if (szRoleImage != string.Empty)
        {
            Texture2D tex2d = null;
            Texture2D tex2d_Alpha = null;
            Texture2D t2d = null;
            string strShader = string.Empty;
            if (use == ResUse.EmFight_AttackZone)
            {
                // Attack-zone mode loads the "AttackRoleZone" texture from the same folder as the
                // role image, so szRoleImage must contain a '/' or Substring gets a negative
                // length and throws.
                string path = szRoleImage.Substring(0, szRoleImage.LastIndexOf("/")) + "/AttackRoleZone";
                t2d = LoadTextureByName(path);
                tex2d = LoadTextureByName(szRoleImage);
                // The "_no" sibling texture is loaded as the alpha channel. In attack-zone mode
                // all three loads ignore the use argument and take the EmNormal default.
                tex2d_Alpha = LoadTextureByName(szRoleImage + "_no");
                strShader = "Custom/NoAlphaBlendAttack";
            }
            else
            {
                strShader = "Unlit/Transparent Colored SA";
                tex2d = LoadTextureByName(szRoleImage, use);
                tex2d_Alpha = LoadTextureByName(szRoleImage + "_no", use);
            }

            // A new Material is created on every call. Textures that failed to load are left unset
            // rather than assigned as null.
            Material mat = new Material(Shader.Find(strShader));
            if (tex2d != null)
            {
                mat.SetTexture("_MainTex", tex2d);
            }
            if (tex2d_Alpha != null)
            {
                mat.SetTexture("_AlphaTex", tex2d_Alpha);
            }

            if (use == ResUse.EmFight_AttackZone)
            {
                if (t2d != null)
                {
                    mat.SetTexture("_RoleZone", t2d);
                }
            }
            tex.material = mat;

        }
    }


    public static void SetHalfRoleTexture(UITexture tex, int nImgId, ResUse use = ResUse.EmNormal)
    {
        string szTex = OldResourcesManger.GetInst().GetImageName(nImgId, true);
        if (szTex != string.Empty)
        {
            Texture2D tex2d = null;
            Texture2D tex_clip = null;
            // Every half-body image uses this fixed clip texture as its alpha mask, so the
            // portrait is cut to the same shape. No material is assigned when the main texture is
            // missing.
            string szClip = "image/AuraRel/Part_8_RoleClip";

            tex2d = (Texture2D)ResourceManager.GetIns().LoadCacheRes(szTex, use, ResType.EmTexture);
            tex_clip = (Texture2D)ResourceManager.GetIns().LoadCacheRes(szClip, use, ResType.EmTexture);

            if (tex2d != null)
            {
                Material mat = null;
                mat = new Material(Shader.Find("Unlit/Transparent Colored SA"));
                mat.SetTexture("_MainTex", tex2d);
                mat.SetTexture("_AlphaTex", tex_clip);
                tex.material = mat;
            }
        }

    }
    #endregion

    #region 取得固定字符串
    public static string GetString(ErrCodeEnum codeEnum, params string[] strParam)
    {
        int nCodeID = (int)codeEnum;
        return GetString(nCodeID, strParam);
    }

    /// <summary>
    /// 获取本地语言表
    /// </summary>
    /// <param name="codeEnum">本地表ID值</param>
    /// <param name="strParam">替换参数</param>
    /// <returns>替换后的字符串</returns>
    public static string GetString(int codeEnum, params string[] strParam)
    {

        // Looks up the localisation entry keyed by the numeric id and replaces "%1", "%2" and so
        // on in order. For example "Need %1 gold for %2" with "50" and "x" gives "Need 50 gold for
        // x". Extra parameters without a placeholder are ignored.
        string strRes = Localization.instance.Get(codeEnum.ToString());

        if (strParam != null && strParam.Length > 0)
        {
            int nCount = strParam.Length;
            for (int i = 0; i < nCount; ++i)
            {
                strRes = strRes.Replace("%" + (i + 1), strParam[i]);
            }
        }

        return strRes;
    }

    /// <summary>
    /// 获取本地语言表
    /// </summary>
    /// <param name="codeEnum">本地表ID值</param>
    /// <param name="strParam">替换参数</param>
    /// <returns>替换后的字符串</returns>
    public static string GetNewString(ErrCodeEnum codeEnum, params string[] strParam)
    {
        // Unlike GetString, this uses string.Format placeholders such as {0}; text with stray
        // braces or too few parameters makes Format throw.
        int nCodeID = (int)codeEnum;
        string strRes = Localization.instance.Get(nCodeID.ToString());
        return string.Format(strRes, strParam);
    }
    #endregion

    #region 渐隐节点下所有的子对象
    public static void FadeAllChild(GameObject go, float fFade = 0.5f)
    {
        // Only the alpha changes, so tints survive. GetComponentsInChildren without
        // includeInactive skips inactive widgets, and go's own widget is included.
        UIWidget[] wids = go.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < wids.Length; ++i)
        {
            wids[i].color = new Color(wids[i].color.r, wids[i].color.g, wids[i].color.b, fFade);
        }
    }
    #endregion

    #region 局部坐标到世界坐标的转换
    // 返回的世界坐标如果本地坐标系与之不一样
    // 请在返回的世界坐标乘以对应的系数(例如世界坐标3大小的进度条在localpos上，但转换成世界坐标应该乘以3/localpos.x作为系数）
    public static Vector3 LocalToWorldPosition(GameObject obj, Vector3 localPosition)
    {
        // Temporarily moves the object to the requested local position, reads its resulting world
        // position and restores the old local position; the object ends where it started, but for
        // a moment it has been moved.
        var lastPos = obj.transform.localPosition;
        obj.transform.localPosition = localPosition;
        localPosition = obj.transform.position;
        obj.transform.localPosition = lastPos;
        return localPosition;
    }
    #endregion

    #region 创建兵种图片(国家 兵标) and 创建数字星星(现在暂定)

    #region 创建兵种图片(国家 兵标)
    /* 兵种图片的图集, 名字, 父类obj, depth, 大小;
     * 具体坐标位置根据所附着的obj的子物体确定
     */
    public static void CreatGuoJiaBingZhon(NewCardInfo info, Transform parentTrans)
    {

        // Destroy is deferred until the end of the frame, so this loop can index children
        // directly. The old icons still exist until then, which matters if a caller counts
        // children in the same frame.
        if (parentTrans.childCount > 0)
        {
            for (int i = 0; i < parentTrans.childCount; i++)
            {
                GameObject.Destroy(parentTrans.GetChild(i).gameObject);
            }
        }
        string guojiaSpriteName = GetGuoJiaSpriteNameById(info.mNation);
        string bingzhongnSpriteName = GetBingZhonSpriteNameById(info.mProfession);
        // isConst is true, so both sprites get the fixed 44x51 scale and the 48 and 37 values are
        // ignored. Depth 11 draws the profession icon above the nation backdrop at depth 10.
        CreateSprite(guojiaSpriteName, parentTrans, 48, 10, true);
        CreateSprite(bingzhongnSpriteName, parentTrans, 37, 11, true);



    }
    #endregion

    #region 创建数字星星

    public static void CreateNewStar(int starCount, Transform parentTrans)
    {
        // Uses a 20-unit gap between the star sprite and the number.
        CreateNewStar(starCount, parentTrans, 20f);
    }

    /// <summary>
    /// 创建数字星星
    /// </summary>
    /// <param name="starCount"> 星星数字</param>
    /// <param name="parentTrans">父物体</param>
    /// <param name="positionX">数字与星星图片之间的X距离,数字在父物体的正右侧</param>
    public static void CreateNewStar(int starCount, Transform parentTrans, float positionX)
    {
        //清除原有数字星星
        if (parentTrans.childCount > 0)
        {
            for (int i = 0; i < parentTrans.childCount; i++)
            {
                GameObject.Destroy(parentTrans.GetChild(i).gameObject);
            }
        }


        //创建星星
        CreateSprite("星星", parentTrans, 25, 5, false);

        //创建数字
        GameObject strObj = new GameObject();
        UILabel strLabel = strObj.AddComponent<UILabel>();
        // The font is loaded from Resources on every call. The label is left-pivoted at positionX,
        // so the digits grow rightwards away from the star.
        UIFont font = (UIFont)Resources.Load("NewUI/Atlas/Font/Font_cuyuan", typeof(UIFont));
        strLabel.font = font;
        strLabel.pivot = UIWidget.Pivot.Left;
        strLabel.text = starCount.ToString();
        strObj.transform.parent = parentTrans;
        strObj.transform.localPosition = new Vector3(positionX, 0f, 0f);
        strObj.transform.localScale = new Vector3(24f, 24f, 24f);


    }
    #endregion

    #region 创建精灵
    public static void CreateSprite(string name, Transform parentTrans, int scale, int depth, bool isConst = false)
    {
        GameObject str = new GameObject(name);
        UISprite sprite = str.AddComponent<UISprite>();
        // Every sprite made here comes from this one atlas, so name must be a sprite in it. The z
        // of -10 puts it in front of its parent.
        UIAtlas atlas = (UIAtlas)Resources.Load("NewUI/Atlas/herokuang", typeof(UIAtlas));
        sprite.atlas = atlas;
        sprite.spriteName = name;
        sprite.depth = depth;
        str.transform.parent = parentTrans;
        str.transform.localPosition = new Vector3(0f, 0f, -10f);
        if (isConst)
        {
            str.transform.localScale = new Vector3(44, 51, 1);
        }
        else
        {
            str.transform.localScale = new Vector3(scale, scale, 1);
        }
    }
    #endregion

    #region 根据国家Id获得国家的图片名称
    public static string GetGuoJiaSpriteNameById(int id)
    {
        // Unlisted nation values return null, which then becomes the sprite name in CreateSprite.
        string spriteStr = null;
        switch ((E_SoldierNationType)id)
        {
            case E_SoldierNationType.Wei:
                spriteStr = "魏国衬底";
                break;
            case E_SoldierNationType.Shu:
                spriteStr = "蜀国衬底";
                break;
            case E_SoldierNationType.Wu:
                spriteStr = "吴国衬底";
                break;
            case E_SoldierNationType.QunXiong:
                spriteStr = "群雄衬底";
                break;
        }
        return spriteStr;
    }
    #endregion

    #region 根据兵种id获取兵种图片名称
    public static string GetBingZhonSpriteNameById(int id)
    {
        // Unlisted profession values return null, in the same way as GetGuoJiaSpriteNameById.
        string spriteStr = null;
        switch ((E_SoldierProfessionType)id)
        {
            case E_SoldierProfessionType.QiBing:
                spriteStr = "骑兵";
                break;
            case E_SoldierProfessionType.BuBing:
                spriteStr = "步兵";
                break;
            case E_SoldierProfessionType.GongBing:
                spriteStr = "弓兵";
                break;
            case E_SoldierProfessionType.MouShi:
                spriteStr = "谋士";
                break;
        }
        return spriteStr;
    }
    #endregion

    #endregion

    #region NguiTools中关于Prefab创建方式不灵活，所以现在自己编写。
    #region 裁切父类节点下的指定预制物件
    /// <summary>
    /// 裁切父类节点下的指定预制物件
    /// </summary>
    /// <param name="mParent">指定的父类节点</param>
    /// <param name="sPanelPath">预制路径</param>
    /// <returns>裁切的预制物件</returns>
    public static T LoadPrefabPanel<T>(GameObject mParent, string sPanelPath) where T : Component
    {
        // An existing component of type T anywhere under mParent, inactive ones included, is
        // reused and activated rather than instantiated again. Only when none exists is the prefab
        // loaded, parented and reset to the local origin at unit scale.
        if (mParent == null || sPanelPath.Length == 0)
            return null;

        var components = mParent.GetComponentsInChildren<T>(true);

        T ret = null;
        if (components == null || components.Length == 0)
        {
            GameObject origianlPrefab = Resources.Load(sPanelPath) as GameObject;
            if (origianlPrefab == null)
            {
                UIDebug.LogUI("缺少预制: " + sPanelPath);
                return null;
            }
            GameObject newIndicator = Instantiate(origianlPrefab) as GameObject;
            if (newIndicator == null)
            {
                return null;
            }

            newIndicator.transform.parent = mParent.transform;
            newIndicator.transform.localPosition = Vector3.zero;
            newIndicator.transform.localScale = new Vector3(1f, 1f, 1f);
            // ret is whatever component of type T sits on the new prefab's root; if the root lacks
            // one, null is returned while the instance stays parented under mParent.
            ret = newIndicator.GetComponent<T>();
        }

        else
        {
            ret = components[0];
            ret.gameObject.SetActive(true);
        }


        return ret;
    }
    #endregion

    #region 设置卡牌头像信息(刷新)
    public static void SetCardHead(UIPrefab mPrefab, int nCardId)
    {
        // Each lookup in the chain from prefab component to card to head info stops silently on
        // null, leaving the head showing whatever it showed before.
        UIHead head = mPrefab.GetPrefabComponent<UIHead>();
        if (head == null)
        {
            return;
        }

        NewCardInfo card = NewCardManager.GetInst().GetCard(nCardId);
        if (card == null)
        {
            return;
        }

        HeadInfo info = NewCardManager.GetInst().GetCardHeadInfo(card);
        if (info == null)
        {
            return;
        }

        head.SetShowHead(info);
    }

    public static void SetUIHead(UIPrefab mPrefab, int nHeadId)
    {
        UIHead head = mPrefab.GetPrefabComponent<UIHead>();
        if (head == null)
        {
            return;
        }

        head.SetShowHead(nHeadId);
    }
    #endregion

    #region 卡牌是否可以转生
    //是否可以转生
    public static bool CardIsZhuanSheng(NewCardInstanceInfo cardInfo)
    {
        //转生条件 必须卡牌等级为满级且对应cardId的mReliveTarget不为0才能转生
        if (cardInfo.Level != cardInfo.tempelateInfo.mMaxLevel || cardInfo.tempelateInfo.mReliveTarget == 0)
        {
            // Both the level check and the relive-target check must pass; reading tempelateInfo
            // assumes the instance has a template attached.
            return false;
        }
        return true;
    }
    #endregion

    #region 时间转换
    public static string FormatTimeBySecond(long timeSecond)
    {
        // Splits seconds into hours, minutes and seconds: 3725 gives h = 1, m = 125 / 60 = 2 and s
        // = 5, formatted as "01:02:05". Hours are not wrapped at 24, and D2 pads only to two
        // digits, so 100 hours shows as "100".
        int h = (int)(timeSecond / 3600);
        int m = (int)(timeSecond - h * 3600) / 60;
        int s = (int)(timeSecond - (h * 3600) - m * 60);
        string resultTime = string.Format("{0,-2:D2}:{1,-2:D2}:{2,-2:D2}", h, m, s);
        return resultTime;
    }
    #endregion

    #region 从屏幕坐标转换为世界坐标
    public static Vector3 GetWorldPos(Vector2 screenPos)
    {
        // Intersects the UI camera's ray through the screen point with the z = 0 plane. With the
        // ray origin at z = -10 and direction z = 1, k = 10 and the returned point has z = 0. A
        // ray parallel to that plane divides by zero.
        Ray ray = UICamera.currentCamera.ScreenPointToRay(screenPos);
        float k = -ray.origin.z / ray.direction.z;
        return ray.GetPoint(k);
    }
    #endregion

    #region 给个Label文件添加数字动画：范围nStart--nEnd
    public static void AddRollDigital(GameObject mTargetObj, int nStart, int nEnd, float fDuration, GameObject mReceiver = null, string sReceiveFun = "", object mParam = null, bool bChangeColor = true)
    {
        if (mTargetObj == null)
        {
            return;
        }


        // Reuses an existing UIRollDigital on the target or adds one. Every field is overwritten,
        // and setting bStart is what starts a new roll from nStart to nEnd.
        UIRollDigital rollDigital = mTargetObj.GetComponent<UIRollDigital>();
        if (rollDigital == null)
        {
            rollDigital = mTargetObj.AddComponent<UIRollDigital>();
        }

        rollDigital.mTargetObj = mTargetObj;
        rollDigital.fStart = nStart;
        rollDigital.fEnd = nEnd;
        rollDigital.fDuration = fDuration;
        rollDigital.mReceiveObj = mReceiver;
        rollDigital.sReceiveFun = sReceiveFun;
        rollDigital.mParam = mParam;
        rollDigital.bStart = true;
        rollDigital.bChangeColor = bChangeColor;
    }
    #endregion


    #region 兵种相克关系,2从克5, 5从克1, 1从克2
    public static bool IsKeZhi(int nSrcSoldier, int nDesSoldier)
    {
        // The three pairs form a cycle: 2 over 5, 5 over 1, 1 over 2; every other pair, equal
        // values included, returns false. Read as EmSoldierType values that is Infantry over
        // Archer, Archer over Rider and Rider over Infantry.
        if (nSrcSoldier == 2 && nDesSoldier == 5)
        {
            return true;
        }
        if (nSrcSoldier == 5 && nDesSoldier == 1)
        {
            return true;
        }
        if (nSrcSoldier == 1 && nDesSoldier == 2)
        {
            return true;
        }
        return false;
    }
    #endregion





    public enum EmDragItemType
    {
        TeamHead = 0,
        TeamCard,

    }


    /// <summary>
    /// Values are non-contiguous and are not the same numbering as the index accepted by
    /// GetNewEmSoliderType, so converting between the two must go through that method.
    /// </summary>
    public enum EmSoldierType
    {
        //骑兵 步兵 弓兵 谋士
        Rider = 1,
        Infantry = 2,
        Counsellor = 4,
        Archer = 5,
    }



    public static void ShowPanel(GameObject obj, bool isShow, bool isColor = false)
    {
        if (isShow)
        {
            UIDebug.Log("选项卡----->" + obj.name, UIDebugLogType.Debug);
        }
        // Assumes a "Background" child with a UISprite and, when isColor is false, a UIImageButton
        // on obj itself; without them the property access throws.
        UISprite bgSprite = obj.transform.FindChild("Background").GetComponent<UISprite>();
        UIImageButton btnSprite = obj.GetComponent<UIImageButton>();
        if (isShow)
        {
            //显示选项卡为深色，可以通过btn命名上，也可设置为false
            if (isColor)
            {
                bgSprite.color = Color.white;
            }
            else
            {
                // In sprite mode both active and inactive tabs use the same pressed sprite and
                // differ only in the normal and hover sprites; in colour mode the sprite names are
                // left untouched.
                bgSprite.spriteName = "按钮标题样式1";
                btnSprite.normalSprite = "按钮标题样式1";
                btnSprite.hoverSprite = "按钮标题样式1";
                btnSprite.pressedSprite = "按钮标题样式2";
            }

        }
        else
        {
            if (isColor)
            {
                bgSprite.color = Color.gray;
            }
            else
            {
                bgSprite.spriteName = "按钮标题样式3";
                btnSprite.normalSprite = "按钮标题样式3";
                btnSprite.hoverSprite = "按钮标题样式3";
                btnSprite.pressedSprite = "按钮标题样式2";
            }

        }
    }


    public static GameUIType GetGameTypeByName(string uiName)
    {
        // Linear, case-sensitive scan over the enum names; a name with no matching member yields
        // GameUIType.Unknow.
        var arrGameUITypes = System.Enum.GetValues(typeof(GameUIType));
        foreach (GameUIType type in arrGameUITypes)
        {//遍历搜索
            if (type.ToString().Equals(uiName))
                return type;
        }

        return GameUIType.Unknow;
    }


    //将汉字字符数量转换为数字字符数量 2:1
    //返回字符串中字符的长度  此函数将汉字字符算作两个单位，
    //字母和数字算作一个单位。
    public static int GetStrCharLength(string strValue)
    {
        if (strValue == null || strValue == string.Empty)
        {
            return 0;
        }
        int nStrLen = 0;
        // The pattern matches a single character in the range 一 to 龥, so each such character
        // counts 2 and anything else counts 1: "ab中" gives 4.
        System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^[一-龥]+$");
        for (int i = 0; i < strValue.Length; ++i)
        {
            string szChar = strValue.Substring(i, 1);
            nStrLen += reg.IsMatch(szChar) ? 2 : 1;
        }
        return nStrLen;
    }
    //检测字符串中是否含有非正则表达式pattern指定的内容
    public static bool StringDetection(string strValue, string pattern)
    {
        // Tests each character on its own against the pattern and returns false at the first miss.
        // An empty string returns true, and a null string throws on Length.
        System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(pattern);
        for (int i = 0; i < strValue.Length; ++i)
        {
            string szChar = strValue.Substring(i, 1);
            if (reg.IsMatch(szChar)) continue;
            else return false;
        }
        return true;
    }

    public static List<DialogAwardInfo> GetRewardInfo(string sInfo, int isWeiYiID = 0)
    {
        List<DialogAwardInfo> AwardList = new List<DialogAwardInfo>();
        DialogAwardInfo award = null;
        if (sInfo == string.Empty || sInfo == null)
        {
            return new List<DialogAwardInfo>();
        }

        // Expects a JSON array whose objects each carry integer "Id", "LevelPer", "Type" and
        // "Value" fields; a missing key or a non-integer value throws from the JsonData cast.
        JsonData json = JsonMapper.ToObject(sInfo);//用的实体
        if (json != null)
        {
            for (int i = 0; i < json.Count; i++)
            {
                award = new DialogAwardInfo();
                award.mID = (int)json[i]["Id"];
                award.mLevelPer = (int)json[i]["LevelPer"];
                award.mType = (AwardType)(int)json[i]["Type"];
                award.mCount = (int)json[i]["Value"];
                award.m_bIsWeiyiID = isWeiYiID;
                AwardList.Add(award);
            }
        }
        return AwardList;
    }

    //任务表中的奖励物品
    public static List<DialogAwardInfo> GetRewardInfoCustom(string sInfo, int isWeiYiID = 0)
    {
        // Parses "type#id#count" entries separated by '|'. A string without '|' takes the else
        // branch, which does the same work as a one-element split. Fewer than three fields throws
        // IndexOutOfRangeException and non-numeric text throws FormatException.
        List<DialogAwardInfo> AwardList = new List<DialogAwardInfo>();
        DialogAwardInfo award = null;
        if (sInfo == string.Empty || sInfo == null)
        {
            return new List<DialogAwardInfo>();
        }
        ////"2#3103161#1|2#3103161#1"
        if (sInfo.Contains("|"))
        {
            string[] sArr = sInfo.Split('|');
            for (int i = 0; i < sArr.Length; i++)
            {
                award = new DialogAwardInfo();
                string[] infoArr = sArr[i].Split('#');
                award.mType = (AwardType)(int.Parse(infoArr[0]));
                award.mID = long.Parse(infoArr[1]);
                award.mCount = long.Parse(infoArr[2]);
                AwardList.Add(award);
            }
        }
        else
        {
            award = new DialogAwardInfo();
            string[] infoArr = sInfo.Split('#');
            award.mType = (AwardType)(int.Parse(infoArr[0]));
            award.mID = long.Parse(infoArr[1]);
            award.mCount = long.Parse(infoArr[2]);
            AwardList.Add(award);
        }
        return AwardList;
    }

    public static Dictionary<int, bool> GetRewardInfoDay(string sInfo)
    {
        // Parses "day#flag" entries separated by '|', where a flag of 1 means true and anything
        // else false. A repeated day keeps its first entry, so "3#1|3#0" maps day 3 to true.
        Dictionary<int, bool> AwardList = new Dictionary<int, bool>();
        if (sInfo == string.Empty || sInfo == null)
        {
            return AwardList;
        }
        ////"2#3103161#1|2#3103161#1"
        if (sInfo.Contains("|"))
        {
            string[] sArr = sInfo.Split('|');
            for (int i = 0; i < sArr.Length; i++)
            {
                string[] infoArr = sArr[i].Split('#');
                int day = int.Parse(infoArr[0]);
                int isGet = int.Parse(infoArr[1]);
                if (!AwardList.ContainsKey(day))
                {
                    AwardList.Add(day, isGet == 1);
                }
            }
        }
        else
        {
            string[] infoArr = sInfo.Split('#');
            int day = int.Parse(infoArr[0]);
            int isGet = int.Parse(infoArr[1]);
            if (!AwardList.ContainsKey(day))
            {
                AwardList.Add(day, isGet == 1);
            }
        }
        return AwardList;
    }





    #region 设置按钮启用状态，包括子对象
    public static void SetBtnEnableColorAll(GameObject btn, bool isEnable)
    {
        // Recolours every widget under btn, hidden ones included, but not a widget on btn itself;
        // disabled means grey and enabled means white.
        Color isColor = isEnable ? Color.white : Color.grey;
        List<GameObject> objList = new List<GameObject>();
        UIHelper.GetAllChildren(btn, ref objList, true);
        foreach (GameObject item in objList)
        {
            UIWidget widget = item.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.color = isColor;
            }
        }
    }

    public static void SetBtnEnable(GameObject btnObj, bool isEnable, bool isCollider = false, bool isColor = false, bool noColor = false)
    {
        if (null == btnObj)
        {
            return;
        }
        // The collider is switched only when isCollider is set, and without a collider that access
        // throws. The UIImageButton flag, when present, is always updated.
        if (isCollider)
        {
            btnObj.collider.enabled = isEnable;
        }
        UIImageButton btn = btnObj.GetComponent<UIImageButton>();

        if (btn)
        {
            btn.isEnable = isEnable;
        }

        // The direct child sprite with the largest x scale is treated as the button face. Children
        // with an equal x scale keep only the first one seen, and because maxScale starts at 0,
        // sprites whose scale is zero or negative are never chosen.
        Dictionary<float, UISprite> dic = new Dictionary<float, UISprite>();
        for (int i = 0; i < btnObj.transform.childCount; i++)
        {
            GameObject childObj = btnObj.transform.GetChild(i).gameObject;
            UISprite childSprite = childObj.GetComponent<UISprite>();
            if (childSprite)
            {
                if (!dic.ContainsKey(childSprite.transform.localScale.x))
                {
                    dic.Add(childSprite.transform.localScale.x, childSprite);
                }
            }
        }

        UISprite changeSprite = null;
        float maxScale = 0.0f;
        foreach (float value in dic.Keys)
        {
            if (maxScale < value)
            {
                maxScale = value;
                changeSprite = dic[value];
            }
        }
        if (changeSprite)
        {
            // noColor stops here after the collider and button state have been applied, leaving
            // the face's look unchanged.
            if (noColor)
            {
                return;
            }

            if (isColor)
            {
                if (!isEnable)
                {
                    changeSprite.color = Color.gray;
                }
                else
                {
                    changeSprite.color = Color.white;
                }
            }
            else
            {
                //仅针对熔炉装备界面，改了膜具
                if (btnObj.name.Contains("StartStove"))
                {
                    if (!isEnable)
                    {
                        changeSprite.spriteName = "熔炉炼化按钮3";
                    }
                    else
                    {
                        changeSprite.spriteName = "熔炉炼化按钮1";
                    }
                }
                else
                {
                    if (!isEnable)
                    {
                        changeSprite.spriteName = "按钮普通样式3";
                    }
                    else
                    {
                        try
                        {
                            // On enable, the face is restored from the button's normal sprite;
                            // GetComponent returns null when there is none, and the resulting
                            // exception selects the default sprite in the catch.
                            changeSprite.spriteName = btnObj.GetComponent<UIImageButton>().normalSprite;
                        }
                        catch//地下城的按钮没有挂UIImageButton组件
                        {
                            changeSprite.spriteName = "按钮普通样式1";
                        }
                    }
                }
            }
        }
    }
    #endregion
    #region 等级设置S，A，B，C
    public static string SetReliveMaxInfo(E_CardReliveMax card)
    {
        string str = string.Empty;
        // Unknown values return an empty string.
        switch (card)
        {
            case E_CardReliveMax.A:
                str = "A级";
                break;
            case E_CardReliveMax.B:
                str = "B级";
                break;
            case E_CardReliveMax.C:
                str = "C级";
                break;
            case E_CardReliveMax.S:
                str = "S级";
                break;
            default:
                break;
        }
        return str;
    }
    #endregion

    #region 酒馆招募模型
    public static string SetAskCardCount(int count)
    {
        string str = string.Empty;
        // Counts 1 to 10 map to "shop_1" through "shop_10"; any other count returns an empty
        // string.
        switch (count)
        {
            case 1:
                str = "shop_1";
                break;
            case 2:
                str = "shop_2";
                break;
            case 3:
                str = "shop_3";
                break;
            case 4:
                str = "shop_4";
                break;
            case 5:
                str = "shop_5";
                break;
            case 6:
                str = "shop_6";
                break;
            case 7:
                str = "shop_7";
                break;
            case 8:
                str = "shop_8";
                break;
            case 9:
                str = "shop_9";
                break;
            case 10:
                str = "shop_10";
                break;
            default:
                break;
        }

        return str;
    }
    #endregion

    #region 【获取奖励图标】、【设置弹窗界面位置】、【设置不同背景，按钮图标的位置关系】

    public static string SetDialogAward(GameObject objFather, List<DialogAwardInfo> infoOld, int distance = 110, float scale = 1,
                                        AwardStyle style = AwardStyle.None, List<GameObject> objLists = null, bool isHorizontal = false)
    {
        // Merging happens first, so the more-than-five check counts entries after duplicate cards
        // are combined; a null input list stays null, keeps the non-drag layout and is passed on
        // as null.
        List<DialogAwardInfo> listInfo = UnionAward(infoOld, style);
        //初始滚动条状态
        bool isDrag = false;
        if (listInfo != null && listInfo.Count > 5)
        {//如果奖励超过5项，需要使用可拖动列表
            isDrag = true;
        }

        GameObject dialogAwardObj = null;
        string nameDialog = string.Empty;
        string nameDialogZero = string.Empty;
        string nameDialogDrag = string.Empty;
        // Instances are named with the "(Clone)" suffix so they can be found again with FindChild
        // on later calls and reused rather than instantiated again.
        string golbalName = "(Clone)";
        if (isDrag)
        {
            nameDialogZero = "DialogAwardListDrag";
            nameDialogDrag = "DialogAwardList";
        }
        else
        {
            nameDialogZero = "DialogAwardList";
            nameDialogDrag = "DialogAwardListDrag";
        }
        try
        {//先隐藏，防止两个差异化啊列表同时出现
            // The other layout is hidden first; if it was never created, FindChild returns null,
            // the access throws and the empty catch ignores it.
            objFather.transform.FindChild(nameDialogDrag + golbalName).gameObject.SetActive(false);
        }
        catch { }

        try
        {
            // A missing reusable instance throws here, and the catch then creates one, either from
            // the prefab or from the first entry of objLists.
            dialogAwardObj = objFather.transform.FindChild(nameDialogZero + golbalName).gameObject;
            dialogAwardObj.SetActive(true);
        }
        catch (Exception)
        {
            if (objLists == null)
            {
                dialogAwardObj = (GameObject)Instantiate(Resources.Load("NewUIPrefab/" + nameDialogZero));
            }
            else
            {
                dialogAwardObj = objLists[0];
            }

            dialogAwardObj.name = nameDialogZero + golbalName;
            dialogAwardObj.transform.parent = objFather.transform;
            dialogAwardObj.transform.localPosition = new Vector3(0f, 0f, -10f);
            dialogAwardObj.transform.localEulerAngles = Vector3.zero;
            dialogAwardObj.transform.localScale = Vector3.one;
        }
        finally
        {
            // finally runs on both the reuse and the create path. The drag layout keeps its
            // UIDialogAwardList on a nested "DialogAwardListDrag" child, and only that layout
            // receives isHorizontal.
            if (isDrag)
            {
                UIDialogAwardList script = dialogAwardObj.transform.FindChild("DialogAwardListDrag").GetComponent<UIDialogAwardList>();
                nameDialog = script.SetAwardInfo(listInfo, distance, scale, style, objLists, isHorizontal);
            }
            else
            {
                nameDialog = dialogAwardObj.GetComponent<UIDialogAwardList>().SetAwardInfo(listInfo, distance, scale, style, objLists,false);
            }
        }


        return nameDialog;
    }


    #region The method on foreign call, to control different width

    public static void DoByStyle(GameObject[] styles, AwardStyle style, float scale = 0, int distance = 0, int count = 0)
    {
        // Every style object is hidden first; an empty array returns straight away and None leaves
        // them all hidden.
        if (styles.Length > 0)
        {
            for (int i = 0; i < styles.Length; i++)
            {
                styles[i].SetActive(false);
            }
        }
        else
        {
            return;
        }

        if (style == AwardStyle.None)
        {
            return;
        }

        if (style == AwardStyle.Automatic)
        {
            if (styles[0])
            {
                styles[0].SetActive(true);
            }
        }
        else
        {
            // Sizes the first style to fit count items. With distance 110 and count 3, tmpX = 330
            // / 2 + 20 = 185 in integer arithmetic, so the background x scale becomes 388.5 and
            // the close button moves to x = 185.
            if (scale != 0 || distance != 0 || count != 0)
            {
                UIDebug.LogWarning(scale + "/" + distance + "/" + count);
                Transform background = styles[0].transform.FindChild("SlicedSprite Background");
                Transform close = styles[0].transform.FindChild("SlicedSprite Close");
                float tmpX = distance * count / 2 + 20;
                background.localScale = new Vector3(tmpX * 2.1f, background.localScale.y, background.localScale.z);
                close.localPosition = new Vector3(tmpX, close.localPosition.y, close.localPosition.z);
            }
        }
    }
    #endregion


    #region Merge the list that have the same card
    public static List<DialogAwardInfo> UnionAward(List<DialogAwardInfo> infoOld, AwardStyle style)
    {
        if (infoOld == null)
        {
            return null;
        }

        List<DialogAwardInfo> infoNew = new List<DialogAwardInfo>();
        NewCardInstanceInfo newCardInfoOld = new NewCardInstanceInfo();
        NewCardInstanceInfo newCardInfoNow = new NewCardInstanceInfo();
        // Only RepeatCard merges anything; for every other style the input list itself is
        // returned, not a copy.
        if (style == AwardStyle.RepeatCard)
        {
            for (int i = 0; i < infoOld.Count; ++i)
            {
                if (infoOld[i].mType != AwardType.Card)
                {
                    infoNew.Add(infoOld[i]);
                    continue;
                }
                else
                {
                    if (infoNew.Count == 0)
                    {
                        infoNew.Add(infoOld[i]);
                    }
                    else
                    {
                        bool isExistInfo = false;
                        for (int j = 0; j < infoNew.Count; ++j)
                        {
                            //非唯一ID
                            if (infoOld[i].m_bIsWeiyiID == 0)
                            {
                                if (infoOld[i].mID == infoNew[j].mID)
                                {
                                    // Counts are added to entries already in infoNew, which are
                                    // the same DialogAwardInfo objects as in infoOld, so merging
                                    // also changes the caller's list. For example, card 100 with
                                    // count 1 followed by card 100 with count 2 leaves one entry
                                    // with count 3.
                                    infoNew[j].mCount += infoOld[i].mCount;
                                    isExistInfo = true;
                                    break;
                                }
                            }
                            else//唯一ID
                            {
                                // For unique-id rewards, mID is looked up in the bag and entries
                                // are merged by template card id rather than by instance id. A j
                                // entry whose instance is not in the bag compares as card id 0.
                                int cardID = NewBagManager.getInstance().getCard(infoOld[i].mID).tempelateInfo.mCardID;
                                NewCardInstanceInfo CardNew = NewBagManager.getInstance().getCard(infoNew[j].mID);
                                int cardNewID = 0;

                                if (CardNew == null)
                                {
                                    cardNewID = 0;
                                }
                                else
                                {
                                    cardNewID = CardNew.tempelateInfo.mCardID;
                                }

                                if (cardID == cardNewID)
                                {
                                    infoNew[j].mCount += infoOld[i].mCount;
                                    isExistInfo = true;
                                    break;
                                }
                            }
                        }
                        if (!isExistInfo)
                        {
                            infoNew.Add(infoOld[i]);
                        }
                    }
                }
            }
        }
        else
        {
            infoNew = infoOld;
        }

        return infoNew;
    }

    #endregion

    #region get the chip type for align
    public static void GetChipType(Transform parent, BaseItem info)
    {
        // Role pieces pick their marker from the last digit of tableId, with 0, 1 and 2 each
        // mapped to its own marker and other digits adding none. Equipment, treasure and warcraft
        // pieces share one marker, and other item types get no icon.
        if (info.itemType == ItemType.ItemType_RolePiece)
        {
            if (info.tableId % 10 == 0)
            {
                SetChipIcon(parent, "tian");
            }
            else if (info.tableId % 10 == 1)
            {
                SetChipIcon(parent, "di");
            }
            else if (info.tableId % 10 == 2)
            {
                SetChipIcon(parent, "ren");
            }
        }
        else if (info.itemType == ItemType.ItemType_EquipPiece)
        {

            SetChipIcon(parent, "碎片标识");
        }
        else if (info.itemType == ItemType.ItemType_TreasurePiece)
        {
            SetChipIcon(parent, "碎片标识");
        }
        else if (info.itemType == ItemType.ItemType_WarcraftPiece)
        {
            SetChipIcon(parent, "碎片标识");
        }
    }

    public static void SetChipIcon(Transform parent, string spriteName)
    {
        // A new icon is added on every call without removing earlier ones, so repeated calls stack
        // markers. It sits at (36, 30) with z -20 and depth 100 to stay above the item art.
        GameObject objPar = new GameObject();
        objPar.name = "Chip Parent";
        objPar.transform.parent = parent;
        objPar.transform.localScale = Vector3.one;
        objPar.transform.localPosition = new Vector3(36, 30, -20);

        GameObject obj = new GameObject();
        obj.name = "Chip Sprite";
        obj.transform.parent = objPar.transform;
        obj.transform.localPosition = Vector3.zero;
        UISprite sprite = obj.AddComponent<UISprite>();

        sprite.atlas = (UIAtlas)Resources.Load("NewUI/Atlas/herokuang", typeof(UIAtlas));
        
        sprite.depth = 100;
        if (sprite.atlas != null)
        {
            sprite.spriteName = spriteName;
        }

        // The sprite is scaled to its atlas pixel size; this reads sprite.sprite even when the
        // atlas failed to load.
        obj.transform.localScale = new Vector3(sprite.sprite.inner.width, sprite.sprite.inner.height, 1);
    }
    #endregion

    #endregion


    /// <summary>
    /// Set all children color by parents
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="color"></param>
    public static void SetAllSonColor(GameObject obj, Color color)
    {
        // Recolours direct children that carry a UISprite, UISlicedSprite or UITexture and stops
        // there; only children without any of these are recursed into, so widgets nested under a
        // coloured child keep their colour.
        if (obj.transform.childCount > 0)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                if (obj.transform.GetChild(i).GetComponent<UISprite>())
                {
                    obj.transform.GetChild(i).GetComponent<UISprite>().color = color;
                }
                else if (obj.transform.GetChild(i).GetComponent<UISlicedSprite>())
                {
                    obj.transform.GetChild(i).GetComponent<UISlicedSprite>().color = color;
                }
                else if (obj.transform.GetChild(i).GetComponent<UITexture>())
                {
                    obj.transform.GetChild(i).GetComponent<UITexture>().color = color;
                }
                else
                {
                    UIHelper.SetAllSonColor(obj.transform.GetChild(i).gameObject, color);
                }
            }
        }
    }

    //计算显示下一个物品需要的时间：如果播放一套动画需要3second，一共播放9次，第五次的时候只要1.5s
    // 这样的方式
    public static float GetWaitTime(int countTotle, int countNow, float timeTotle)
    {
        // The wait shrinks linearly as countNow rises: timeTotle 3, countTotle 9 and countNow 5
        // give 3 / 9 * 5 ≈ 1.67 seconds, and countNow 9 gives one ninth of the total. A countTotle
        // of 0 yields an infinite or NaN float rather than an exception.
        float result = timeTotle / countTotle * (countTotle - countNow + 1);
        return result;
    }


    //得到S,A,B,C期望的经验值
    public static long GetNeedLevelByABCS(CardLevelInfo info, int reliveMax)
    {
        // The reliveMax integer is cast to E_CardReliveMax; values outside S, A, B and C return 0.
        switch ((E_CardReliveMax)reliveMax)
        {
            case E_CardReliveMax.S:
                return info.mLevelNeedS;
            case E_CardReliveMax.A:
                return info.mLevelNeedA;
            case E_CardReliveMax.B:
                return info.mLevelNeedB;
            case E_CardReliveMax.C:
                return info.mLevelNeedC;
            default:
                break;
        }

        return 0;
    }


    public static void SetTipCount(UILabel label, int count)
    {
        try
        {
            // Counts above 9 show "N" so the badge stays a single character. Negative counts print
            // as-is, and a null label is caught and logged.
            if (count > 9)
            {
                label.text = "N";
            }
            else
            {
                label.text = count.ToString();
            }
        }
        catch (Exception e)
        {
            UIDebug.LogError("红圈提示错误：" + e.ToString());
        }
    }
    //暂时禁用Button不可点击，一定时间后恢复可点击，按钮需有图标
    public static IEnumerator SetBtnDisableByTime(GameObject btnObj, float second, bool isEnable = false, bool noColor = false)
    {
        // Must be run with StartCoroutine. Disabling uses colour mode and the collider; after the
        // wait the button is enabled again with the collider and white colour, whatever isEnable
        // and noColor were.
        SetBtnEnable(btnObj, isEnable, true, true, noColor);
        yield return new WaitForSeconds(second);
        SetBtnEnable(btnObj, true, true, true);
    }
    public delegate void Delegate_Recharge(GameObject go);

    #region 清除图片材质 清除颜色 清除半透效果
    public static void ClearUITextureMatrial(UITexture uiTex)
    {
        uiTex.material = null;
    }
    #endregion

    #region 弹窗选择(充值, 购买体力, 购买挑战次数)
    private static void OnDialogSelect(int index, SelectType selectType)
    {
        // The handler removes itself from the popup manager before acting, so one registration
        // answers one dialog. Choosing Enter notifies EvnRecharge and opens the recharge UI, and
        // any answer clears EvnRecharge.
        if (mDialogIndex == index)
        {
            UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnDialogSelect);
            if (selectType == SelectType.Enter)
            {
                if (EvnRecharge != null)
                {
                    EvnRecharge(null);
                }
                UIManager.GetIns().ShowUI(GameUIType.Recharge, null);
            }
            EvnRecharge = null;
        }
    }

    public static void ShowDialogSelect()
    {
        // Shows the low-gold error with no callback registered.
        UIPopupErrorManager.GetInst().ShowClientError(GetString(ErrCodeEnum.GoldLow), DialogType.Error, null, string.Empty, null, 0);
    }

    public static void ShowPowerDialogSelect()
    {
        UIPopupErrorManager.GetInst().ShowClientError(string.Empty, DialogType.TipItemUse, null, string.Empty, CUIDialogItemUse.EItemType.TypePowerTi, 0);
    }

    private static void OnPowerDialogSelect(int index, SelectType selectType)
    {
        // Only the answer to the dialog whose index was stored reaches this handler's body; it
        // unregisters itself before requesting the purchase.
        if (mPowerDialogIndex == index)
        {
            UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnPowerDialogSelect);
            if (selectType == SelectType.Enter)
            {
                MallManager.GetInst().RequestBuyPower();
            }
        }
    }

    public static void ShowTaskDialogSelect(int taskID, E_PowerType privilegeType)
    {
        mTaskID = taskID;
        CharacterManager.CharacterInfo charInfo = CharacterManager.GetInst().GetCharacterInfo();
        int nMaxCount = charInfo.GetTaskBuyMaxCount(privilegeType);
        // Remaining purchases are the privilege maximum minus purchases already logged for this
        // task, for example 5 - 2 = 3. While any remain, the player is asked to confirm the cost.
        int nLeftCount = nMaxCount - charInfo.mDictTaskBuyLog[taskID];
        if (nLeftCount > 0)
        {
            string szChallenge = GetString(ErrCodeEnum.OneChallenge);
            TaskLevelMonsterInfo monsterInfo = (TaskLevelMonsterInfo)TaskManager.GetInst().AllMonsterInfoList[taskID];
            // byAnchor values 4 and 5 swap in different challenge-count texts; every other value
            // keeps the default text.
            if (monsterInfo.byAnchor == 4)
            {
                szChallenge = GetString(ErrCodeEnum.TwentyChallenge);
            }
            else if (monsterInfo.byAnchor == 5)
            {
                szChallenge = GetString(ErrCodeEnum.TenChallenge);
            }
            string[] arrParam = new string[] { charInfo.BuyTaskNeedMoney(taskID).ToString(), szChallenge, charInfo.mDictTaskBuyLog[taskID].ToString() };
            // The returned dialog index is stored so that OnTaskDialogSelect acts only on this
            // prompt's answer.
            mTaskDialogIndex = UIPopupErrorManager.GetInst().ShowClientError(GetString(ErrCodeEnum.SpendGoldToBuy, arrParam), DialogType.AskAbout, null, string.Empty, null, 0);
            UIPopupErrorManager.GetInst().RegisterOnDialogSelect(OnTaskDialogSelect);
        }
        else
        {
            // When no buys are left, the required VIP level is the next level, capped at the
            // maximum, but never below the level that unlocks this privilege. For example, at VIP
            // 3 with unlock level 5 the message uses 5.
            int nNextVip = Math.Min(VipManager.GetInstance().VipLevel + 1, VipManager.GetInstance().VipLevelMax);
            int nNeedVip = Math.Max(nNextVip, VipManager.GetInstance().DictPrivilegeOpenNeedVipLv[privilegeType]);
            VipFunctionInfo vipInfo = VipManager.GetInstance().GetVipFunctionInfo(nNeedVip);
            // Shows the first power at that VIP level whose type matches the privilege. If none
            // matches, no message is shown.
            for (int i = 0; i < vipInfo.VIPPowerID.Length; ++i)
            {
                VipPowerInfo powerInfo = VipManager.GetInstance().GetVipPowerInfo(vipInfo.VIPPowerID[i]);
                if (powerInfo != null && (int)privilegeType == powerInfo.PowerType)
                {
                    string[] arrParam = new string[] { nNeedVip.ToString(), powerInfo.PowerNum1.ToString() };
                    UIPopupErrorManager.GetInst().ShowClientError(GetString(ErrCodeEnum.BuyCountUseUp, arrParam), DialogType.Error, null, string.Empty, null, 0);
                    break;
                }
            }
        }
    }

    private static void OnTaskDialogSelect(int index, SelectType selectType)
    {
        // Like the other handlers, this one unregisters itself once its own prompt is answered and
        // buys only on Enter, using the task id stored when the prompt was shown.
        if (mTaskDialogIndex == index)
        {
            UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnTaskDialogSelect);
            if (selectType == SelectType.Enter)
            {
                MallManager.GetInst().RequestBuyTaskNum(mTaskID);
            }
        }
    }
    #endregion

    //获取华言字体
    public static UIFont GetFontHuayan()
    {
        // Loaded once and cached in m_Font; later calls return the same UIFont object.
        if (null == m_Font)
        {
            m_Font = (UIFont)Resources.Load("NewUI/Atlas/Font/Font_huayan", typeof(UIFont));
        }
        return m_Font;
    }


    #region 判断双方弓兵 步兵 骑兵之间的相克关系
    /// <summary>
    /// 判断双方弓兵 步兵 骑兵之间的相克关系
    /// strokingInfo.mIsStroking == true  则表示 为克制关系
    /// </summary>
    /// <param name="aCardList">攻击一方</param>
    /// <param name="bCardList">被攻击一方</param>
    /// <param name="arrowList">克制箭头</param>
    public static void SetRestrainRelationship(List<NewCardInfo> aCardList, List<NewCardInfo> bCardList, List<UISprite> arrowList)
    {
        // Pairs attackers, defenders and arrows by index and stops at the shortest of the three
        // lists. Result 1 shows the first arrow sprite, -1 the second and 0 hides the arrow; any
        // other result leaves the arrow as it was.
        for (int i = 0; i < aCardList.Count && i < bCardList.Count && i < arrowList.Count; ++i)
        {

            switch (NewCardManager.GetInst().GetRestrainRelationship(
               (E_SoldierProfessionType)aCardList[i].mProfession, (E_SoldierProfessionType)bCardList[i].mProfession))
            {
                case 1:
                    {//克制
                        arrowList[i].gameObject.SetActive(true);
                        arrowList[i].spriteName = "克制箭头1";
                        break;
                    }
                case 0:
                    {//没有克制关系
                        arrowList[i].gameObject.SetActive(false);
                        break;
                    }
                case -1:
                    {//被克制
                        arrowList[i].gameObject.SetActive(true);
                        arrowList[i].spriteName = "克制箭头2";
                        break;
                    }
            }

        }

    }
    #endregion

    #region 加载UI资源
    /// <summary>
    /// Holds the prefab template, not an instance; each getter below loads its prefab on first use
    /// and then clones it on every call.
    /// </summary>
    private static Object m_GObjRotateEffect0 = null;
    //获取按钮转圈特效
    public static GameObject GetRotateEffect0(GameObject parent)
    {
        // NGUITools.AddChild clones the cached prefab under parent, so every call adds another
        // effect instance.
        if (null == m_GObjRotateEffect0)
        {
            m_GObjRotateEffect0 = Resources.Load("Effect/TX_UI_button");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjRotateEffect0);
    }
    private static Object m_GObjRotateEffect = null;
    //获取按钮转圈特效 
    public static GameObject GetRotateEffect()
    {
        // Shares the same prefab path as GetRotateEffect0 but uses its own cache, and the clone
        // has no parent; ShowOrHideBtnEffect parents it afterwards.
        if (null == m_GObjRotateEffect)
        {
            m_GObjRotateEffect = Resources.Load("Effect/TX_UI_button");
        }
        return (GameObject)Instantiate(m_GObjRotateEffect);
    }
    /// <summary>
    /// Two slots: index 0 uses the first glow prefab and any other index the second, but only
    /// indices 0 and 1 fit in the array.
    /// </summary>
    private static Object[] m_GObjTTreasurePieceEffect = new Object[2];
    public static GameObject GetTreasureComposeEffect(GameObject parent, int index)//宝物碎片可合成特效
    {
        if (null == m_GObjTTreasurePieceEffect[index])
        {
            m_GObjTTreasurePieceEffect[index] = Resources.Load(index == 0 ? "Effect/TX_UI_suipian_guang_1" : "Effect/TX_UI_suipian_guang_2");
        }

        return NGUITools.AddChild(parent, (GameObject)m_GObjTTreasurePieceEffect[index]);
    }
    private static Object m_GObjEffectZhandou_xingji1 = null;
    //获取支持 战斗结算，星级出现特效1
    public static GameObject GetEffectZhandou_xingji1()
    {
        // Each star-effect getter caches its own prefab and returns a parentless clone that the
        // caller must place.
        if (null == m_GObjEffectZhandou_xingji1)
        {
            m_GObjEffectZhandou_xingji1 = Resources.Load("Effect/TX_UI_zhandou_xingji1");
        }
        return (GameObject)Instantiate(m_GObjEffectZhandou_xingji1);
    }

    private static Object m_GObjEffectZhandou_xingji2 = null;
    //获取支持 战斗结算，星级出现特效2
    public static GameObject GetEffectZhandou_xingji2()
    {
        if (null == m_GObjEffectZhandou_xingji2)
        {
            m_GObjEffectZhandou_xingji2 = Resources.Load("Effect/TX_UI_zhandou_xingji2");
        }
        return (GameObject)Instantiate(m_GObjEffectZhandou_xingji2);
    }
    private static Object m_GObjEffectZhandou_xingji3 = null;
    //获取支持 战斗结算，星级出现特效3
    public static GameObject GetEffectZhandou_xingji3()
    {
        if (null == m_GObjEffectZhandou_xingji3)
        {
            m_GObjEffectZhandou_xingji3 = Resources.Load("Effect/TX_UI_zhandou_xingji3");
        }
        return (GameObject)Instantiate(m_GObjEffectZhandou_xingji3);
    }
    private static Object m_GObjEffectQianghua_guang_1 = null;
    //获取获得新装备后出现的特效 1
    public static GameObject GetEffectQianghua_guang_1()
    {
        if (null == m_GObjEffectQianghua_guang_1)
        {
            m_GObjEffectQianghua_guang_1 = Resources.Load("Effect/TX_UI_qianghua_guang_1");
        }
        return (GameObject)Instantiate(m_GObjEffectQianghua_guang_1);
    }

    private static Object m_GObjEffectQianghua_guang_2 = null;
    //获取获得新装备后出现的特效 2
    public static GameObject GetEffectQianghua_guang_2()
    {
        if (null == m_GObjEffectQianghua_guang_2)
        {
            m_GObjEffectQianghua_guang_2 = Resources.Load("Effect/TX_UI_qianghua_guang_2");
        }
        return (GameObject)Instantiate(m_GObjEffectQianghua_guang_2);
    }

    private static Object m_GObjEffectQianghua_guang_3 = null;
    //获取获得新装备后出现的特效 3
    public static GameObject GetEffectQianghua_guang_3()
    {
        if (null == m_GObjEffectQianghua_guang_3)
        {
            m_GObjEffectQianghua_guang_3 = Resources.Load("Effect/TX_UI_qianghua_guang_3");
        }
        return (GameObject)Instantiate(m_GObjEffectQianghua_guang_3);
    }


    private static Object m_GObjAttackRewardItem = null;
    //获取支持试炼之地奖励列表
    public static GameObject GetAttackRewardItem(GameObject parent)
    {
        if (null == m_GObjAttackRewardItem)
        {
            m_GObjAttackRewardItem = Resources.Load("Item/AttackRewardItem");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjAttackRewardItem);
    }


    private static Object m_GObjLuckCardItem = null;
    //获取卡牌抽取界面图标
    public static GameObject GetLuckCardItem(GameObject parent)
    {
        if (null == m_GObjLuckCardItem)
        {
            m_GObjLuckCardItem = Resources.Load("Item/LuckCardItem");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjLuckCardItem);
    }
    //获取装备强化后多出现的特效

    public static GameObject GetEffectEquip(GameObject parent)
    {
        // No caching here: the prefab is loaded from Resources on every call before cloning.
        Object m_GObjEffectEquip = Resources.Load("Effect/TX_UI_ZB_qianghua_guang");
        GameObject objEquipEffect = NGUITools.AddChild(parent, (GameObject)m_GObjEffectEquip);

        return objEquipEffect;
    }
    //暴击装备强化后多出现的特效
    public static GameObject GetEffectGradeUp(GameObject parent, int iNum = 1)
    {
        // The local handle starts null on every call, so the prefab is reloaded each time. iNum 1
        // gives the plain effect; any other iNum gives the second effect, whose image path ends
        // with that number, for example 3 gives "qianghuabaoji3".
        Object m_GObjEffectEquip = null;
        if (m_GObjEffectEquip == null)
        {
            if (iNum == 1)
            {
                m_GObjEffectEquip = Resources.Load("Effect/TX_UI_zhuangbeiqianghua1");
                return NGUITools.AddChild(parent, (GameObject)m_GObjEffectEquip);
            }
            else
            {
                m_GObjEffectEquip = Resources.Load("Effect/TX_UI_zhuangbeiqianghua2");

                GameObject objEquipEffects = NGUITools.AddChild(parent, (GameObject)m_GObjEffectEquip);
                UIEffectName yObjEquipEffectss = objEquipEffects.GetComponent<UIEffectName>();
                string strNAmepath = "image/item_head/Eqbaoji/qianghuabaoji";
                strNAmepath += iNum.ToString();
                yObjEquipEffectss.setName1Image(strNAmepath);

                return objEquipEffects;
            }
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjEffectEquip);
    }

    private static Object m_GObjPartnerItem = null;
    //获取伙伴headItem
    public static GameObject GetPartnerItem(GameObject parent)
    {
        // Each item getter in this block follows the same pattern: cache the loaded prefab in its
        // static field on first use, then AddChild a fresh copy under parent.
        if (null == m_GObjPartnerItem)
        {
            m_GObjPartnerItem = Resources.Load("NewUIPrefab/PartnerItem");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjPartnerItem);
    }

    private static Object m_GObjEquipBaseInfoItem = null;
    //获取装备强化界面的EquipBaseInfoItem
    public static GameObject GetEquipBaseInfoItem(GameObject parent)
    {
        if (null == m_GObjEquipBaseInfoItem)
        {
            m_GObjEquipBaseInfoItem = Resources.Load("Item/EquipBaseInfoItem");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjEquipBaseInfoItem);
    }

    private static Object m_GObjTX_UI_chouka_tianfu = null;
    //获取抽卡天赋特效
    public static GameObject GetTX_UI_chouka_tianfu(GameObject parent)
    {
        if (null == m_GObjTX_UI_chouka_tianfu)
        {
            m_GObjTX_UI_chouka_tianfu = Resources.Load("Effect/TX_UI_chouka_tianfu");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjTX_UI_chouka_tianfu);
    }

    private static Object m_GObjVipGiftBagItem = null;
    //获取VIP介绍和商店界面的礼包Item
    public static GameObject GetVipGiftBagItem(GameObject parent)
    {
        if (null == m_GObjVipGiftBagItem)
        {
            m_GObjVipGiftBagItem = Resources.Load("Item/VipGiftBagItem");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjVipGiftBagItem);
    }

    private static Object m_GObjDialogAwardItem = null;
    //获取弹窗或重要提示奖励的Item
    public static GameObject GetDialogAwardItem(GameObject parent)
    {
        if (null == m_GObjDialogAwardItem)
        {
            m_GObjDialogAwardItem = Resources.Load("NewUIPrefab/DialogAwardItem");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjDialogAwardItem);
    }

    private static Object m_GObjqiyuan_fanpai = null;
    //获取奇缘界面翻牌子的特效
    public static GameObject Getqiyuan_fanpai(GameObject parent)
    {
        if (null == m_GObjqiyuan_fanpai)
        {
            m_GObjqiyuan_fanpai = Resources.Load("Effect/TX_UI_qiyuan_fanpai");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjqiyuan_fanpai);
    }

    private static Object m_GObjWuDouAwardItem = null;
    //获取奖励物品
    public static GameObject GetWuDouAwardItem(GameObject parent)
    {
        if (null == m_GObjWuDouAwardItem)
        {
            m_GObjWuDouAwardItem = Resources.Load("Item/WuDouAwardItem");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjWuDouAwardItem);
    }
    private static Object m_GObjTX_UI_ZB_jingliang_guang = null;
    //获取竞技大赛一天最后一次获胜后的特效
    public static GameObject GetTX_UI_ZB_jingliang_guang(GameObject parent)
    {
        if (null == m_GObjTX_UI_ZB_jingliang_guang)
        {
            m_GObjTX_UI_ZB_jingliang_guang = Resources.Load("Effect/TX_UI_ZB_jingliang_guang");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjTX_UI_ZB_jingliang_guang);
    }

    private static GameObject m_GObjEquipKuang = null;
    //获取装备重生UI,炼化界面的 通用UI
    public static GameObject GetEquipKuang(GameObject parent)
    {
        // Pool-backed getters draw an instance from ResourceManager's pool under parent; the
        // static field only remembers the most recent instance and is overwritten on every call.
        m_GObjEquipKuang = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/EquipKuang", false, parent);
        return m_GObjEquipKuang;
    }

    private static Object m_GObjItemSpiritShop = null;
    //获取商店中魂魄界面每一行的物品信息
    public static GameObject GetItemSpiritShop(GameObject parent)
    {
        if (null == m_GObjItemSpiritShop)
        {
            m_GObjItemSpiritShop = Resources.Load("NewUIPrefab/ItemSpiritShop");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjItemSpiritShop);
    }

    private static Object m_GObjItemShopProp = null;
    //获取商店中材料界面每一行的物品信息
    public static GameObject GetItemShopProp(GameObject parent)
    {
        if (null == m_GObjItemShopProp)
        {
            m_GObjItemShopProp = Resources.Load("NewUIPrefab/ItemShopProp");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjItemShopProp);
    }

    private static Object m_GObjItemShopVip = null;
    //获取商店中VIP界面每一行的物品信息
    public static GameObject GetItemShopVip(GameObject parent)
    {
        if (null == m_GObjItemShopVip)
        {
            m_GObjItemShopVip = Resources.Load("NewUIPrefab/ItemShopVip");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjItemShopVip);
    }

    private static Object m_GObjItemRecharge = null;
    /// <summary>
    /// 获取每一个充值界面的具体物品信息
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject GetItemRecharge(GameObject parent)
    {
        if (null == m_GObjItemRecharge)
        {
            m_GObjItemRecharge = Resources.Load("NewUIPrefab/Recharge");
        }
        return NGUITools.AddChild(parent, (GameObject)m_GObjItemRecharge);
    }

    private static GameObject m_GObjEquipUI = null;
    public static GameObject GetEquipUI(GameObject parent)
    {
        // The last returned equipment item stays referenced by m_GObjEquipUI until the next call.
        m_GObjEquipUI = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/ItemEquip", false, parent);
        return m_GObjEquipUI;
    }

    private static GameObject m_GObjTreasure = null;//宝物
    public static GameObject GetEquipTreasure(GameObject parent)
    {
        m_GObjTreasure = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/ItemTreasure", false, parent);
        return m_GObjTreasure;
    }


    private static GameObject m_GObjChip = null;//主角碎片
    /// <summary>
    /// 人物，装备界面的碎片统一调用此接口.现以int类型为例
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject GetEquipChip(GameObject parent)
    {
        m_GObjChip = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/ItemChip", false, parent);
        return m_GObjChip;
    }

    private static GameObject m_GObjBagItems = null;//物品
    /// <summary>
    /// 物品界面，调用此接口预知物品小方格的大小
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject GetBagItems(GameObject parent)
    {
        m_GObjBagItems = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/Bag_Items", false, parent);
        return m_GObjBagItems;
    }
    /// <summary>
    /// 战器，获取器物小方格的大小
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    private static GameObject m_GObjWarcraft = null;//战器 
    /// <summary>
    /// Draws a warcraft item from the pool under parent and keeps the latest one in m_GObjWarcraft.
    /// </summary>
    public static GameObject GetWarcraftItems(GameObject parent)
    {
        m_GObjWarcraft = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/Warcraftitem", false, parent);
        return m_GObjWarcraft;
    }

    /// <summary>
    ///战器碎片 ，获取器物碎片大小方格的大小 目前无此物填充
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    private static GameObject m_GObjWarcrafPieceItems = null;//战器碎片
    /// <summary>
    /// Takes an instance from the same pool path as GetWarcraftItems and keeps it in the static
    /// field, but returns null to the caller.
    /// </summary>
    public static GameObject GetWarcrafPieceItems(GameObject parent)
    {
        m_GObjWarcrafPieceItems = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/Warcraftitem", false, parent);
        return null;
    }


    /// <summary>
    /// 获取伙伴小方格大小
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    private static GameObject m_GObjBagHerotems = null;//伙伴
    public static GameObject GetBagHerotems(GameObject parent)
    {
        // Same pooled pattern as the other bag getters, using the hero slot prefab.
        m_GObjBagHerotems = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/Bag_Hero", false, parent);
        return m_GObjBagHerotems;
    }


    /// <summary>
    /// 物品，宝物，战器，装备，伙伴 通用，设置邮件面板中附件的样式调用此
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    private static GameObject m_GObjPieceItem = null;//碎片
    public static GameObject GetPieceItems(GameObject parent)
    {
        // Same pooled pattern, using the shared piece prefab.
        m_GObjPieceItem = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/Piece_Item", false, parent);
        return m_GObjPieceItem;
    }



    private static GameObject m_GObjlItem = null;
    /// <summary>
    /// 获取奖励的颈套以及列表
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject GetjlItems(GameObject parent)
    {
        // Same pooled pattern; the most recent instance is kept in m_GObjlItem.
        m_GObjlItem = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/奖励条", false, parent);
        return m_GObjlItem;
    }


    #endregion


    #region 阵法是否为指定军师所在的阵法
    /// <summary>
    /// 阵法是否为指定军师所在的阵法
    /// </summary>
    /// <param name="array">阵法数组</param>
    /// <param name="cardId">军师Id</param>
    /// <returns>true,或者false</returns>
    public static bool FindCardCounsellorTeam(int[] array, int cardId)
    {
        // Checks exactly the first five slots, so the array must have at least five entries or
        // indexing throws. Any match sets the result, and the loop does not stop early.
        bool isHere = false;
        for (int i = 0; i < 5; i++)
        {
            if (array[i] == cardId)
            {
                isHere = true;
            }
        }
        return isHere;
    }
    #endregion

    #region 判断锁定提示信息
    public static bool IsLockedAskCardPanel(bool isShowError)
    {
        // The panel counts as locked while the current normal-team progress id is below the fixed
        // threshold; the error popup shows only when isShowError is set.
        int teamId = TaskManager.GetInst().GetCurrentDoingTeamId((int)E_TeamType.Normal);
        if (teamId < 1010104)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.LockGold, DialogType.Error);
            }
            return true;
        }
        return false;
    }
    #endregion

    #region 隐藏或者开启粒子特效 btn 外部传入引用牵扯到下次调用的问题
    public static void ShowOrHideBtnEffect(ref GameObject obj, Transform father, bool b)
    {
        if (b)
        {
            // Through ref, the caller keeps the created effect, so the first show creates and
            // positions it 10 units in front of father, and later calls only toggle it. Hiding
            // before it exists passes null to SetGameObjectActive.
            if (null == obj)
            {
                obj = UIHelper.GetRotateEffect();
                obj.transform.parent = father;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localPosition += new Vector3(0, 0, -10);

            }
            else
            {
                CommonToolScript.SetGameObjectActive(obj, b);
            }
        }
        else
        {
            CommonToolScript.SetGameObjectActive(obj, b);
        }

    }


    #endregion


    #region 每次附加的精魄物品最高只能是C级

    public static E_CardReliveMax ConvertIndexToQuality(StoneIndexEnum index)
    {
        // White maps to C, Green to B and Blue to A; every other StoneIndexEnum value becomes S.
        if (index == StoneIndexEnum.White)
        {
            return E_CardReliveMax.C;
        }
        else if (index == StoneIndexEnum.Green)
        {
            return E_CardReliveMax.B;
        }
        else if (index == StoneIndexEnum.Blue)
        {
            return E_CardReliveMax.A;
        }
        else
        {
            return E_CardReliveMax.S;
        }
    }
    #endregion


    #region  解析vip记录
    public static void ParseVipRecord(ref bool[] arrVip, long record)
    {
        UIDebug.Log("VIP购买记录=" + record, UIDebugLogType.Debug);
        // Always allocates a fresh 64-entry array, so arrVip[i] is true when bit i of record is
        // set. For example, record 5 marks indices 0 and 2.
        arrVip = new bool[64];
        char[] arrBools = ParseLong(record);
        for (int i = 0; i < arrBools.Length; i++)
        {
            if (i < arrVip.Length && arrBools[i] == '1')
            {
                arrVip[i] = true;
            }
        }
    }
    #endregion
    public static char[] ParseLong(long record)
    {
        // Convert.ToString with base 2 gives the most significant bit first. Reversing puts bit 0
        // at index 0, so 6 ("110") becomes '0', '1', '1'. Negative values give all 64
        // two's-complement bits.
        string sBinaryString = Convert.ToString(record, 2);
        char[] arrBools = sBinaryString.ToCharArray();
        Array.Reverse(arrBools);
        return arrBools;
    }

    //数字更新动画
    public static void StartNumberEffect(UILabel label, ref long numberOld, long numberNew)
    {
        // Starts a roll only when the value changed, then writes numberNew back through ref, so
        // the next call compares against what is now shown.
        if (numberOld != numberNew)
        {
            UIRollDigital rollin = label.gameObject.GetComponent<UIRollDigital>();
            if (null == rollin)
            {
                rollin = label.gameObject.AddComponent<UIRollDigital>();
            }
            rollin.fStart = numberOld;
            rollin.fEnd = numberNew;
            rollin.bChangeColor = false;
            numberOld = numberNew;
            rollin.bStart = true;
        }
    }

    #region 通用Vip礼包获取
    public static List<DialogAwardInfo> GetAwardListByVipLevel(int vipLevel, bool bShowVip0)
    {
        try
        {
            // With bShowVip0 set, VIP 0 shows level 1's gift list. Any missing VIP record, gift
            // template or random table throws inside the try and yields null.
            if (vipLevel == 0 && bShowVip0) vipLevel = 1;

            // 获取等级
            VipFunctionInfo record = VipManager.GetInstance().GetVipFunctionInfo(vipLevel);
            int nVipGiftID = record.VIPGiftID;
            BaseItem giftBagInfo = ItemManager.getInstance().getItemTemplate(nVipGiftID);

            // 获取礼包详细信息
            int randomId = giftBagInfo.randomRange;
            ItemRandomInfo itemRandomInfo = ItemManager.getInstance().GetRandomInfo(randomId);
            return itemRandomInfo.awardInfoList;
        }
        catch
        {
            return null;
        }
    }
    #endregion

    #region 读取XML文件

    public static XmlNode ReadXml(string strFileName)
    {
        // Reads an XML TextAsset from Resources and returns the first child of its root element. A
        // missing asset throws on xmlObj.text, and an empty root returns null.
        TextAsset xmlObj = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        // With a null resolver, external entities and DTDs referenced by the document are not
        // fetched.
        doc.XmlResolver = null;
        doc.Load(new StringReader(xmlObj.text));
        XmlNode root = doc.DocumentElement;

        XmlNode mNode = root.FirstChild;
        return mNode;
    }
    #endregion


    public static Vector3 GetPositionBuyNumber(long number, int width = 10)
    {
        Vector3 item = Vector3.zero;
        int tempNumber = 0;
        // Counts digits minus one, so x is that count times width: 12345 gives 4 * 10 = 40. Any
        // number below 10, negatives included, gives 0.
        while (number / 10 >= 1)
        {
            number = number / 10;
            tempNumber++;
        }
        item.x += tempNumber * width;
        return item;
    }

    /// <summary>
    /// 根据物品ID获取物品类型
    /// </summary>
    /// <param name="tableID"></param>
    /// <returns></returns>
    public static AwardType  GetAwardTypeByID(int tableID)
    {
        // The range checks are strict, so boundary ids such as 1000000 or 2000000 fall through to
        // the single-id checks and then to Item.
        if (tableID > 1000000 && tableID < 2000000)// 判断是否是卡牌
        {
            return AwardType.Card;
        }
        else if (tableID > 2000000 && tableID < 3000000)// 判断是否是装备
        {
            return AwardType.Equip;
        }
        else if (tableID > 10000000 && tableID < 20000000)// 判断是否是卡牌碎片
        {
            return AwardType.CardChip;
        }
        else if (tableID > 20000000 && tableID < 30000000)// 判断是否是装备碎片
        {
            return AwardType.EquipChip;
        }
        else if (tableID == 5100034)// 判断是否是体力
        {
            return AwardType.Ap;
        }
        else if (tableID == 5100032)// 判断是否是友情值
        {
            return AwardType.FriendPoint;
        }
        else if (tableID == 5100031)// 判断是否是银币
        {
            return AwardType.Gold;
        }
        else if (tableID == 5100035)// 判断是否是活力
        {
            return AwardType.Hp;
        }
        else if (tableID == 5100030)// 判断是否是元宝
        {
            return AwardType.Money;
        }
        else if (tableID == 5100037)// 判断是否是魂魄
        {
            return AwardType.Soul;
        }
        else if (tableID == 5100033)// 判断是否是主角经验
        {
            return AwardType.RwType_RoleSpirit;
        }
        else if (tableID == 5100036)// 判断是否是战魂
        {
            return AwardType.War;
        }
        return AwardType.Item;
    }

    public static string BigNumChangeToW(long value)
    {
        string szGold = string.Empty;
        // From 100000 upward the value is shown in whole ten-thousands with a yellow "W" tag:
        // 123456 gives "12[ffff00]W[-]". Smaller values print in full, so 99999 stays "99999".
        if (value >= 100000)
        {
            szGold = value / 10000 + "[ffff00]W[-]";
        }
        else
        {
            szGold = value.ToString();
        }

        return szGold;
    }


    public static void PrintfSystemTime(string name)
    {
        // Logs under the Error log type, so the timestamp shows even when lower-level logging is
        // filtered out.
        UIDebug.Log(name + "execute timing = " + System.DateTime.Now, UIDebugLogType.Error);
    }
}

#endregion
#endregion
