/*
 * Holds one entry of a story or dialogue sequence: where the speaker stands, which pictures to
 * show, the spoken line, and three nation-specific face image names with matching alpha-mask
 * names. SetRoleTexture reads the current character's nation from CharacterManager at call time.
 * It loads the colour image and the mask for that nation from the NewHandLeadFacePic folder, then
 * combines them into a new transparent material on the given UITexture.
 */
using UnityEngine;

public class GameStory
{
    public int mID = -1;
    public int mPersonPos = -1; // 人物位置
    public string mPersonPic = string.Empty;
    public Vector2 mFacePos = Vector2.zero;
    public string mFacePic = string.Empty;          // 人物图片
    public string m_strFaceName1 = string.Empty;
    public string m_strFaceName2 = string.Empty;
    public string m_strFaceName3 = string.Empty;
    public string m_strFaceName1Alpha = string.Empty;
    public string m_strFaceName2Alpha = string.Empty;
    public string m_strFaceName3Alpha = string.Empty;
    public string mSay = string.Empty;
    public int m_iType = 0;// 0为纯动画展示，1位聊天
    public int m_iJoinTF = 0;// 动画过场

    /// <summary>
    /// Appends the name that belongs to the player's nation to the folder prefix: Wei takes
    /// m_strFaceName1, Shu m_strFaceName2, Wu m_strFaceName3. For example, a Shu player with
    /// m_strFaceName2 = "abc" gets "image/NewHandLeadFacePic/abc". QunXiong and any other value
    /// return the bare folder prefix.
    /// </summary>
    private string GetFaceName()
    {
        string strTemp = "image/NewHandLeadFacePic/";

        E_SoldierNationType eCounty = (E_SoldierNationType)CharacterManager.GetInst().GetCharacterInfo().mCounty;
        switch (eCounty)
        {
            case E_SoldierNationType.Wei:
                strTemp += this.m_strFaceName1;
                break;
            case E_SoldierNationType.Shu:
                strTemp += this.m_strFaceName2;
                break;
            case E_SoldierNationType.Wu:
                strTemp += this.m_strFaceName3;
                break;
            case E_SoldierNationType.QunXiong:
                break;
            default:
                break;
        }

        return strTemp;

    }

    /// <summary>
    /// Uses the same nation mapping as GetFaceName but over the Alpha fields, so the colour image
    /// and the mask always come from the same numbered set.
    /// </summary>
    private string GetFaceAlphaName()
    {
        string strTemp = "image/NewHandLeadFacePic/";

        E_SoldierNationType eCounty = (E_SoldierNationType)CharacterManager.GetInst().GetCharacterInfo().mCounty;
        switch (eCounty)
        {
            case E_SoldierNationType.Wei:
                strTemp += this.m_strFaceName1Alpha;
                break;
            case E_SoldierNationType.Shu:
                strTemp += this.m_strFaceName2Alpha;
                break;
            case E_SoldierNationType.Wu:
                strTemp += this.m_strFaceName3Alpha;
                break;
            case E_SoldierNationType.QunXiong:
                break;
            default:
                break;
        }

        return strTemp;

    }

    public void SetRoleTexture(UITexture tex)
    {
        Texture2D texture2DRead = null;
        Texture2D texture2DMask = null;

            texture2DRead = UIHelper.LoadTextureByName(GetFaceName(), ResUse.EmNormal);
            texture2DMask = UIHelper.LoadTextureByName(GetFaceAlphaName(), ResUse.EmNormal);
      

        string strTransparentShader = "Unlit/Transparent Colored SA";

        // Each call builds a fresh Material and replaces tex.material with it.
        Material material = new Material(Shader.Find(strTransparentShader));

        // A texture that failed to load is skipped, and its slot on the material stays unset.
        if (texture2DRead != null)
        {
            material.SetTexture("_MainTex", texture2DRead);

        }

        if (texture2DMask != null)
        {
            // The mask goes into the shader's separate alpha slot, so transparency comes from the
            // second image rather than the colour image.
            material.SetTexture("_AlphaTex", texture2DMask);
        }

        tex.material = material;

    }


}
