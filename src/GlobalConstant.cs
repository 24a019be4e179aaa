/*
 * Two singletons that cache assets loaded through Unity's Resources. ImageManager keeps textures
 * and UIAtlas objects in Hashtables keyed by resource path and loads each on first request.
 * StringManager parses XML text assets into tables that map int ids to strings, and it answers
 * lookups with null for unknown ids. A table's Load method has to run before its Get method can
 * return anything.
 */
using System.Collections.Generic;
using System.IO;

public class ImageManager
{
	/// <summary>
	/// Atlas名字以及对应Atlas数据
	/// </summary>
	System.Collections.Hashtable mHtblAtlas = new System.Collections.Hashtable();
    /// <summary>
    /// 贴图列表
    /// </summary>
    System.Collections.Hashtable mHtblTexture = new System.Collections.Hashtable();

    /// <summary>
    /// Image Manager instance data member
    /// </summary>
    static ImageManager instance = new ImageManager();
	/// <summary>
    /// Gets the instance of this singleton
	/// </summary>
	/// <returns>The instance.</returns>
    public static ImageManager GetInst()
	{
		return instance;
	}

    /// <summary>
    /// 加载 Texture2D
    /// </summary>
    public static UnityEngine.Texture2D LoadTexture(string textureName)
    {
        // Static and not cached: each call loads again, and any exception is swallowed, so the
        // caller only ever sees a texture or null.
        UnityEngine.Texture2D t = null;

        try
        {
            t = UnityEngine.Resources.Load(textureName, typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        }
        catch (System.Exception)
        {

        }

        return t;
    }

    /// <summary>
    /// 创建贴图
    /// </summary>
    public UnityEngine.Texture2D AddTexture(string name)
    {
        // A hit can return null, because a failed load below still stores null under the name, and
        // later calls then return it without loading again.
        if (mHtblTexture.Contains(name))
        {
            return mHtblTexture[name] as UnityEngine.Texture2D;
        }

        UnityEngine.Texture2D t = null;

        try
        {
            t = UnityEngine.Resources.Load(name, typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;

            // Hashtable.Add throws on a duplicate key, and the Contains check above prevents that
            // for single-threaded use; any exception is swallowed and t is returned as is.
            mHtblTexture.Add(name, t);
        }
        catch (System.Exception)
        {

        }

        return t;
    }

    /// <summary>
    /// 删除贴图
    /// </summary>
    public void DeleteTexture(string name)
    {
        // Only drops the cached reference; the asset is not unloaded here.
        if (mHtblTexture.Contains(name))
        {
            mHtblTexture.Remove(name);
        }
    }

    /// <summary>
    /// 清除所有贴图
    /// </summary>
    public void ClearTexture()
    {
        mHtblTexture.Clear();
    }
 
	/// <summary>
	/// 创建 Atlas Sprite
	/// </summary>
	/// <returns>返回生成的Atlas.</returns>
	/// <param name="name">Atlas名字.</param>
	public UIAtlas AddAtlas(string name)
	{
		// Same cache-first rule as AddTexture: a stored null is returned as well, and the load is
		// not retried.
		if (mHtblAtlas.Contains(name))
		{
			return mHtblAtlas[name] as UIAtlas;
		}

		UIAtlas m = null;
        try
        {
            UnityEngine.Texture2D defaultTexture = UnityEngine.Resources.Load("Images/1", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
            UISprite defaultSprite = UnityEngine.Resources.Load("Images/1", typeof(UISprite)) as UISprite;

            m = (UIAtlas)UnityEngine.Resources.Load(name, typeof(UIAtlas));

            // Stores the result even when the load gives null, so the lookup above ends at that
            // entry from then on.
            mHtblAtlas.Add(name, m);
        }
        catch (System.Exception e)
        {
            
        }

		return m;
	}

	/// <summary>
	/// 删除Atlas数据项.
	/// </summary>
	/// <param name="name">要删除的Atlas名字.</param>
	public void DeleteAtlas(string name)
	{
		if (mHtblAtlas.Contains(name))
		{
			mHtblAtlas.Remove(name);
		}
	}

	/// <summary>
	/// 清除所有Atlas引用.
	/// </summary>
	public void ClearAtlas()
	{
		mHtblAtlas.Clear();
	}

	/// <summary>
	/// 通过名字返回一个保存的Atlas指针.
	/// </summary>
	/// <returns>返回的Atlas指针.</returns>
	/// <param name="name">Atlas名字.</param>
	public UIAtlas GetAtlas(string name)
	{
		// Cache lookup with a fallback load; AddAtlas checks the cache again, so the check here
		// only saves one call.
		if (mHtblAtlas.Contains(name))
		{
			return mHtblAtlas[name] as UIAtlas;
		}

		return AddAtlas(name);
	}
}

public class StringManager
{
    /// <summary>
    /// 卡牌描述项tag名称.
    /// </summary>
    public static string TextField_ID = "id";
    /// <summary>
    /// 卡牌描述项tag名称.
    /// </summary>
    public static string TextField_Content = "content";
    /// <summary>
    /// 卡牌描述
    /// </summary>
    System.Collections.Hashtable mHtblCardTextString = new System.Collections.Hashtable();
    /// <summary>
    /// 武将卡牌描述
    /// </summary>
    System.Collections.Hashtable mHtblRoleCardString = new System.Collections.Hashtable();
    /// <summary>
    /// 武将头像图片缓存
    /// </summary>
    System.Collections.Hashtable mHtblRoleHeadImageString = new System.Collections.Hashtable();
    /// <summary>
    /// 武将图片缓存
    /// </summary>
    System.Collections.Hashtable mHtblRoleImageString = new System.Collections.Hashtable();

    /// <summary>
    /// 碎片卡牌描述
    /// </summary>
    System.Collections.Hashtable mHtblPiecesCardTextString = new System.Collections.Hashtable();

    /// <summary>
    /// 装备卡牌描述
    /// </summary>
    System.Collections.Hashtable mHtblEquipCardTextString = new System.Collections.Hashtable();

    /// <summary>
    /// 异常信息描述
    /// </summary>
    System.Collections.Hashtable mHtblErrorInfoCardTextString = new System.Collections.Hashtable();

    /// <summary>
    /// String Manager instance data member
    /// </summary>
    static StringManager instance = new StringManager();
    /// <summary>
    /// Gets the instance of this singleton
    /// </summary>
    /// <returns>The instance.</returns>
    public static StringManager GetInst()
    {
        return instance;
    }

    /// <summary>
    /// Every loader except the error table shares LoadString with the "id" and "content" tags. Ids
    /// already present are kept, so calling a loader again adds only new ids and never overwrites
    /// old text.
    /// </summary>
    public bool LoadCardText(string strFileName)
    {
        return LoadString(strFileName, ref mHtblCardTextString, TextField_ID, TextField_Content);
    }
    /// <summary>
    /// 加载武将头像图片路径
    /// </summary>
    /// <param name="strFileName"></param>
    /// <returns></returns>
    public bool LoadRoleHeadImageString(string strFileName)
    {
        return LoadString(strFileName, ref mHtblRoleHeadImageString, TextField_ID, TextField_Content);
    }

    /// <summary>
    /// 加载武将全身相图片路径
    /// </summary>
    /// <param name="strFileName"></param>
    /// <returns></returns>
    public bool LoadRoleImageString(string strFileName)
    {
        return LoadString(strFileName, ref mHtblRoleImageString, TextField_ID, TextField_Content);
    }

    /// <summary>
    /// 解析碎片卡牌描述
    /// </summary>
    public bool LoadPieceCardTextString(string strFileName)
    {
        return LoadString(strFileName, ref mHtblPiecesCardTextString, TextField_ID, TextField_Content);
    }

    /// <summary>
    /// 解析装备卡牌描述
    /// </summary>
    public bool LoadEquipCardTextString(string strFileName)
    {
        return LoadString(strFileName, ref mHtblEquipCardTextString, TextField_ID, TextField_Content);
    }

    /// <summary>
    /// 解析武将卡牌描述
    /// </summary>
    public bool LoadRoleCardString(string strFileName)
    {
        return LoadString(strFileName, ref mHtblRoleCardString, TextField_ID, TextField_Content);
    }

    /// <summary>
    /// 解析异常信息描述
    /// </summary>
    public bool LoadErrorInfoTextString(string strFileName)
    {
        // Only this table is cleared first, so reloading it replaces the text; its XML uses the
        // ErrorID and ContensOfError tags instead of id and content.
        mHtblErrorInfoCardTextString.Clear();
        return LoadString(strFileName, ref mHtblErrorInfoCardTextString, "ErrorID", "ContensOfError");
    }

    /// <summary>
    /// 得到装备卡牌描述
    /// </summary>
    /// <param name="id">卡牌ID.</param>
    /// <returns>返回指定装备卡牌的描述.</returns>
    public string GetEquipCardString(int id)
    {
        // LoadString stores keys as boxed ints, so an int id matches; a key of another numeric
        // type would not be found, because Hashtable compares keys with Equals.
        if (mHtblEquipCardTextString.Contains(id))
        {
            return mHtblEquipCardTextString[id] as string;
        }

        return null;
    }

    /// <summary>
    /// 得到卡牌描述.
    /// </summary>
    /// <param name="id">卡牌ID.</param>
    /// <returns>返回指定卡牌的描述.</returns>
    public string GetCardTextString(int id)
    {
        if (mHtblCardTextString.Contains(id))
        {
            return mHtblCardTextString[id] as string;
        }

        return null;
    }

    /// <summary>
    /// 得到武将卡牌描述.
    /// </summary>
    /// <param name="id">卡牌ID.</param>
    /// <returns>返回指定武将卡牌的描述.</returns>
    public string GetRoleCardString(int id)
    {
        if (mHtblRoleCardString.Contains(id))
        {
            return mHtblRoleCardString[id] as string;
        }

        return null;
    }

    /// <summary>
    /// 得到武将头像图片路径.
    /// </summary>
    /// <param name="id">卡牌ID.</param>
    /// <returns>返回武将头像图片路径.</returns>
    public string GetRoleHeadImageString(int id)
    {
        if (mHtblRoleHeadImageString.Contains(id))
        {
            return mHtblRoleHeadImageString[id] as string;
        }

        return null;
    }
    /// <summary>
    /// 得到武将图片路径.
    /// </summary>
    /// <param name="id">卡牌ID.</param>
    /// <returns>返回指定武将头像图片路径.</returns>
    public string GetRoleImageString(int id)
    {
        if (mHtblRoleImageString.Contains(id))
        {
            return mHtblRoleImageString[id] as string;
        }
        return null;
    }

    /// <summary>
    /// 得到碎片卡牌描述.
    /// </summary>
    /// <param name="id">卡牌ID.</param>
    /// <returns>返回指定碎片卡牌的描述.</returns>
    public string GetPiecesCardString(int id)
    {
        if (mHtblPiecesCardTextString.Contains(id))
        {
            return mHtblPiecesCardTextString[id] as string;
        }

        return null;
    }

    /// <summary>
    /// 得到异常信息描述.
    /// </summary>
    /// <param name="id">异常信息ID.</param>
    /// <returns>返回指定异常信息的描述.</returns>
    public string GetErrorString(int id)
    {
        if (mHtblErrorInfoCardTextString.Contains(id))
        {
            return mHtblErrorInfoCardTextString[id] as string;
        }

        return null;
    }

    /// <summary>
    /// 得到指定ID的将领的阵营旗帜
    /// </summary>
    /// <param name="id">卡牌ID.</param>
    /// <returns>返回阵营旗帜名称.</returns>
    public string GetRoleCampTypeString(int id)
    {
        // The default branch covers every value not listed, including any camp type added later.
        int nCampType = CardManager.GetCardCampTypeByID(id);
        switch (nCampType)
        {
            case (int)CardCampType.CCT_WEI:
                return "魏国旗";
            case (int)CardCampType.CCT_SHU:
                return "蜀国旗";
            case (int)CardCampType.CCT_WORT:
                return "吴国旗";
            case (int)CardCampType.CCT_JIN:
                return "晋国旗";
            case (int)CardCampType.CCT_EAST:
                return "东汉旗";
            default:
                return "群雄旗";
        }
    }

    /// <summary>
    /// 解析卡牌描述.
    /// </summary>
    private bool LoadString(string strFileName, ref System.Collections.Hashtable tbl, string id, string content)
    {
        {
            // Expects a root element whose children are records, each with child elements named by
            // id and content; for example,
            // <root><item><id>3</id><content>abc</content></item></root> gives tbl[3] = "abc".
            UnityEngine.TextAsset t = (UnityEngine.TextAsset)UnityEngine.Resources.Load(strFileName, typeof(UnityEngine.TextAsset));
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With no resolver, the XmlDocument does not fetch external DTDs or entities while it
            // parses.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(new StringReader(t.text));
            System.Xml.XmlNode xmlRoot = xmlDoc.DocumentElement;
            System.Xml.XmlNode xmlNode = xmlRoot.FirstChild;

            while (xmlNode != null)
            {
                System.Xml.XmlNode xmlChild = xmlNode.FirstChild;

                // A record with no id tag is stored under -1, and one with no content tag is
                // stored as an empty string.
                int nCardId = -1;
                string strCardContent = string.Empty;

                while (xmlChild != null)
                {
                    // Child tag names are the id and content names the caller passes.
                    if (xmlChild.Name == id)
                    {
                        // Convert.ToInt32 throws FormatException on text that is not numeric;
                        // nothing here catches it, so the load stops with the table partly filled.
                        nCardId = System.Convert.ToInt32(xmlChild.InnerText);
                    }
                    else if (xmlChild.Name == content)
                    {
                        strCardContent = System.Convert.ToString(xmlChild.InnerText);
                    }

                    xmlChild = xmlChild.NextSibling;
                }

                // When an id repeats, the first record wins and later ones are skipped without
                // notice.
                if (!tbl.ContainsKey(nCardId))
                {
                    tbl.Add(nCardId, strCardContent);
                }

                xmlNode = xmlNode.NextSibling;
            }
        }

        // Reached on every path that finishes, so failures show up as exceptions, never as a false
        // result.
        return true;
    }

};
