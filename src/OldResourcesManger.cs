/*
 * Keeps two in-memory tables of image records, one for general images and one for death images,
 * both filled from XML text assets loaded through Unity Resources. The single shared instance is
 * reached through GetInst. A Load method must run before lookups can find anything. Lookups go by
 * integer image ID and give back a slash-joined resource path, a loaded atlas, or four corner
 * points parsed from a coordinate string stored on the record. An unknown ID gives an empty
 * string, null, or zeroed corners, depending on the method.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml;


/// <summary>
/// One image record. Fields that the XML does not set keep these defaults: ID -1, empty strings,
/// and zero for the sizes.
/// </summary>
public class ImageInfo 
{
    public int mImageWidth;
    public int mImageHeight;
    public int mImageID = -1;
    public string mImageName = string.Empty;
    public string mImageType = string.Empty;
    public string mImagePath = string.Empty;
    /// <summary>
    /// The three coordinate strings hold four points separated by ';', each point written as "x,y",
    /// for example "0.1,0.2;0.9,0.2;0.1,0.8;0.9,0.8".
    /// </summary>
    public string mImageFightCoordinate = string.Empty;
    public string mImageHeadCoordinate = string.Empty;
    public string mImageCoordinate = string.Empty;
    public string mHeadAtlas = string.Empty;
}

public class OldResourcesManger
{
    /// <summary>
    /// Prefix put in front of a death image's name to build its resource path.
    /// </summary>
    public static string sDeadImagePath = "image/deathimage/";
    /// <summary>
    /// Keyed by boxed int image ID. Every insert path checks Contains first, so the first record
    /// with a given ID is kept.
    /// </summary>
    System.Collections.Hashtable mImageInfo = new System.Collections.Hashtable();
    /// <summary>
    /// Death images live in a separate table, so the same ID can appear here and in the general
    /// table without clashing.
    /// </summary>
    System.Collections.Hashtable mDeadImageInfo = new System.Collections.Hashtable();

    private OldResourcesManger()
	{
    }

	/// <summary>
	/// Created eagerly during static initialisation. The constructor is private, so this is the
	/// only instance.
	/// </summary>
	private static OldResourcesManger instance = new OldResourcesManger();

    public static OldResourcesManger GetInst()
	{
		return instance;
	}

    /// <summary>
    /// Returns the stored info only when the ID was new. On a duplicate ID it returns null and
    /// keeps the existing entry.
    /// </summary>
    public ImageInfo AddImage(int iImageId, ImageInfo info)
    {
        if (mImageInfo.Contains(iImageId) == false)
        {
            mImageInfo.Add(iImageId, info);
            return info;
        }
        else
            return null;
    }

    /// <summary>
    /// Returns null for an ID that is not present.
    /// </summary>
    public ImageInfo GetImage(int ImageId)
    {
        if (mImageInfo.Contains(ImageId))
        {
            return mImageInfo[ImageId] as ImageInfo;
        }
        return null;        
    }

    public string GetImageName(int ImageId, bool IsFullroad = true)
    {
        ImageInfo image = GetImage(ImageId);
        if (image != null)
        {
            if (IsFullroad)
            {
                // Joins with a backslash and then turns every backslash into '/', so mixed
                // separators come out uniform. For example, path "image\card" and name "101" give
                // "image/card/101".
                string path = image.mImagePath + "\\" + image.mImageName;
                path = path.Replace("\\", "/");
                return path;
            }
            else
                return image.mImageName;
        }

        return string.Empty;
    }


    /// <summary>
    /// Goes from card ID to the card's mHeadID, then to that image's full path. It returns an empty
    /// string if either the card or the image is missing.
    /// </summary>
    public string GetHeadNameByID(int iCardID)
    {
        NewCardInfo _card = NewCardManager.GetInst().GetCard(iCardID);
        if (_card != null)
        {
            ImageInfo image = GetImage(_card.mHeadID);
            if (image != null)
            {
                string path = image.mImagePath + "\\" + image.mImageName;
                path = path.Replace("\\", "/");
                return path;
            }

            return string.Empty;
        }

        return string.Empty;
    }

    public UIAtlas GetSpriteHeadAtlas(int ImageId)
    {
        ImageInfo image = GetImage(ImageId);
        // Joins with '/' directly and loads the atlas through Resources.Load, which returns null
        // when nothing exists at that path.
        string path = image.mImagePath + "/" + image.mHeadAtlas;
        UIAtlas tAtlas = (UIAtlas)Resources.Load(path, typeof(UIAtlas));
        return tAtlas;
    }

    /// <summary>
    /// Writes the four parsed corners into the ref arguments in string order: LeftTop, RightTop,
    /// LeftBottom, RightBottom. It returns the raw string. An unknown ID zeroes all four corners
    /// and returns an empty string.
    /// </summary>
    public string GetFightHeadCoordinate(int ImageId,ref Vector2 LeftTop,ref Vector2 RightTop,ref Vector2 LeftBottom,ref Vector2 RightBottom)
    {
        ImageInfo image = GetImage(ImageId);
        if (image != null)
        {
            string str = image.mImageFightCoordinate;
            // Needs at least four ';'-separated points, each with an x and a y. Fewer parts throw
            // IndexOutOfRangeException, and non-numeric text throws FormatException from
            // float.Parse.
            string[] strPos = image.mImageFightCoordinate.Split(new char[1] { ';' });
            string[] strPos1 = strPos[0].Split(new char[1] { ',' });
            string[] strPos2 = strPos[1].Split(new char[1] { ',' });
            string[] strPos3 = strPos[2].Split(new char[1] { ',' });
            string[] strPos4 = strPos[3].Split(new char[1] { ',' });

            // Parsing, formatting with "f6" and parsing again rounds each value to six decimals.
            // For example, "0.12345678" becomes 0.123457.
            LeftTop.x = float.Parse(float.Parse(strPos1[0]).ToString("f6"));
            LeftTop.y = float.Parse(float.Parse(strPos1[1]).ToString("f6"));
            RightTop.x = float.Parse(float.Parse(strPos2[0]).ToString("f6"));
            RightTop.y = float.Parse(float.Parse(strPos2[1]).ToString("f6"));
            LeftBottom.x = float.Parse(float.Parse(strPos3[0]).ToString("f6"));
            LeftBottom.y = float.Parse(float.Parse(strPos3[1]).ToString("f6"));
            RightBottom.x = float.Parse(float.Parse(strPos4[0]).ToString("f6"));
            RightBottom.y = float.Parse(float.Parse(strPos4[1]).ToString("f6"));
            
            return str;
        }
        LeftTop = Vector2.zero;
        RightTop = Vector2.zero;
        LeftBottom = Vector2.zero;
        RightBottom = Vector2.zero;

        return string.Empty;
    }

    /// <summary>
    /// Reads the head coordinate string with the same format and corner order as the fight
    /// coordinates, and handles unknown IDs the same way.
    /// </summary>
    public string GetHeadCoordinate(int ImageId, ref Vector2 LeftTop, ref Vector2 RightTop, ref Vector2 LeftBottom, ref Vector2 RightBottom)
    {
        ImageInfo image = GetImage(ImageId);
        if (image != null)
        {
            string str = image.mImageHeadCoordinate;
            string[] strPos = image.mImageHeadCoordinate.Split(new char[1] { ';' });
            string[] strPos1 = strPos[0].Split(new char[1] { ',' });
            string[] strPos2 = strPos[1].Split(new char[1] { ',' });
            string[] strPos3 = strPos[2].Split(new char[1] { ',' });
            string[] strPos4 = strPos[3].Split(new char[1] { ',' });

            LeftTop.x = float.Parse(float.Parse(strPos1[0]).ToString("f6"));
            LeftTop.y = float.Parse(float.Parse(strPos1[1]).ToString("f6"));
            RightTop.x = float.Parse(float.Parse(strPos2[0]).ToString("f6"));
            RightTop.y = float.Parse(float.Parse(strPos2[1]).ToString("f6"));
            LeftBottom.x = float.Parse(float.Parse(strPos3[0]).ToString("f6"));
            LeftBottom.y = float.Parse(float.Parse(strPos3[1]).ToString("f6"));
            RightBottom.x = float.Parse(float.Parse(strPos4[0]).ToString("f6"));
            RightBottom.y = float.Parse(float.Parse(strPos4[1]).ToString("f6"));

            return str;
        }

        LeftTop = Vector2.zero;
        RightTop = Vector2.zero;
        LeftBottom = Vector2.zero;
        RightBottom = Vector2.zero;
        return string.Empty;
    }

    /// <summary>
    /// The ref parameters run clockwise from RightTop. The string's points map in that same order:
    /// the first point to RightTop, the second to RightBottom, the third to LeftBottom and the
    /// fourth to LeftTop.
    /// </summary>
    public string GetImageCoordinate(int ImageId,ref Vector2 RightTop,ref Vector2 RightBottom,ref Vector2 LeftBottom,ref Vector2 LeftTop)
    {
        ImageInfo image = GetImage(ImageId);
        if (image != null)
        {
            string str = image.mImageCoordinate;
            string[] strPos = image.mImageCoordinate.Split(new char[1] { ';' });
            string[] strPos1 = strPos[0].Split(new char[1] { ',' });
            string[] strPos2 = strPos[1].Split(new char[1] { ',' });
            string[] strPos3 = strPos[2].Split(new char[1] { ',' });
            string[] strPos4 = strPos[3].Split(new char[1] { ',' });

            LeftTop.x = float.Parse(float.Parse(strPos4[0]).ToString("f6"));
            LeftTop.y = float.Parse(float.Parse(strPos4[1]).ToString("f6"));
            RightTop.x = float.Parse(float.Parse(strPos1[0]).ToString("f6"));
            RightTop.y = float.Parse(float.Parse(strPos1[1]).ToString("f6"));
            LeftBottom.x = float.Parse(float.Parse(strPos3[0]).ToString("f6"));
            LeftBottom.y = float.Parse(float.Parse(strPos3[1]).ToString("f6"));
            RightBottom.x = float.Parse(float.Parse(strPos2[0]).ToString("f6"));
            RightBottom.y = float.Parse(float.Parse(strPos2[1]).ToString("f6"));
            return str;
        }
        LeftTop = Vector2.zero;
        RightTop = Vector2.zero;
        LeftBottom = Vector2.zero;
        RightBottom = Vector2.zero;
        return string.Empty;
    }

    /// <summary>
    /// Returns the ID of the first record whose numeric type equals the argument, in Hashtable
    /// enumeration order, or 0 if none matches. Int32.Parse throws if any record visited has an
    /// empty or non-numeric type.
    /// </summary>
    public int GetImageIdByType(int type)
    {
        foreach (ImageInfo skillInfo in mImageInfo.Values)
        {
            if (Int32.Parse(skillInfo.mImageType) == type)
            {
                return skillInfo.mImageID;
            }
        }
        return 0;
    }

    /// <summary>
    /// Each child of the root element is one image record, and its child elements are matched by
    /// name. Unknown element names are ignored. A record without an imageID is stored under -1.
    /// Integer fields throw FormatException on non-numeric text.
    /// </summary>
    public void LoadResourcesImage(string strFileName)
    {
        TextAsset text = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(new System.IO.StringReader(text.text));
        XmlNode rootNode = xmlDoc.DocumentElement;
        XmlNode node = rootNode.FirstChild;
        while (node != null)
        {
            XmlNode childNode = node.FirstChild;
            ImageInfo _image = new ImageInfo();
            while (childNode != null)
            {
                switch (childNode.Name)
                        {
                            case "imageID":
                                _image.mImageID = System.Convert.ToInt32(childNode.InnerText);
                                break;
                            case "imageName":
                                _image.mImageName = System.Convert.ToString(childNode.InnerText);
                                break;
                            case "imageType":
                                _image.mImageType = System.Convert.ToString(childNode.InnerText);
                                break;
                            case "imageWidth":
                                _image.mImageWidth = System.Convert.ToInt32(childNode.InnerText);
                                break;
                            case "imageHeight":
                                _image.mImageHeight = System.Convert.ToInt32(childNode.InnerText);
                                break;
                            case "imagePath":
                                _image.mImagePath = System.Convert.ToString(childNode.InnerText);
                                break;
                            case "fightHeadCoordinate":
                                _image.mImageFightCoordinate = System.Convert.ToString(childNode.InnerText);
                                break;
                            case "headCoordinate":
                                _image.mImageHeadCoordinate = System.Convert.ToString(childNode.InnerText);
                                break;
                            case "imageCoordinate":
                                _image.mImageCoordinate = System.Convert.ToString(childNode.InnerText);
                                break;
                            case "headAtlas":
                                _image.mHeadAtlas = System.Convert.ToString(childNode.InnerText);
                                break;
                        }

                childNode = childNode.NextSibling;
            }
            // On a duplicate ID, the entry loaded first wins and later records are dropped.
            if (mImageInfo.Contains(_image.mImageID) == false)
                mImageInfo.Add(_image.mImageID, _image);
            node = node.NextSibling;
        }
    }

    /// <summary>
    /// Reads only the "ID" and "name" elements of each record into the death-image table. Other
    /// elements are ignored, and a duplicate ID keeps the first record.
    /// </summary>
    public void LoadRoleDeadImage(string strFileName)
    {
        TextAsset text = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(new System.IO.StringReader(text.text));
        XmlNode rootNode = xmlDoc.DocumentElement;
        XmlNode node = rootNode.FirstChild;
        while (node != null)
        {
            XmlNode childNode = node.FirstChild;
            ImageInfo _image = new ImageInfo();
            while (childNode != null)
            {
                if (childNode.Name.CompareTo("ID") == 0)
                {
                    _image.mImageID = System.Convert.ToInt32(childNode.InnerText);
                }
                if (childNode.Name.CompareTo("name") == 0)
                {
                    _image.mImageName = System.Convert.ToString(childNode.InnerText);
                }
                childNode = childNode.NextSibling;
            }
            if (mDeadImageInfo.Contains(_image.mImageID) == false)
                mDeadImageInfo.Add(_image.mImageID, _image);
            node = node.NextSibling;
        }
    }

    public ImageInfo GetDeadImage(int ImageId)
    {
        if (mDeadImageInfo.Contains(ImageId))
        {
            return mDeadImageInfo[ImageId] as ImageInfo;
        }
        return null;
    }

    /// <summary>
    /// Returns sDeadImagePath followed by the record's name, for example "image/deathimage/" plus
    /// "42". An unknown ID gives an empty string.
    /// </summary>
    public string GetDeadImageName(int ImageId)
    {
        ImageInfo image = GetDeadImage(ImageId);
        if (image != null)
        {
            string path = sDeadImagePath + image.mImageName;
            return path;
        }
        return string.Empty;
    }
}
