/*
 * Holds the red and blue role card objects of a panel, shows or hides the panel, and swaps a
 * card's picture for a texture loaded by name.
 */
using UnityEngine;

public class UIAngerSkill : MonoBehaviour
{
    public GameObject mRoleRedCard;
    public GameObject mRoleBlueCard;
    void Start()
    {

    }
    public void activePanel(bool bActive)
    {
        this.gameObject.SetActive(bActive);
    }
    public GameObject getRedCard()
    {
        return mRoleRedCard;
    }
    public GameObject getBlueCard()
    {
        return mRoleBlueCard;
    }
    public void setRedCardImage(string sImage)
    {
        setCardImage(mRoleRedCard, sImage);
    }

    public void setBlueCardImage(string sImage)
    {
        setCardImage(mRoleBlueCard, sImage);
    }
    /// <summary>
    /// Gives the card's first child UITexture a copy of its material carrying the loaded texture,
    /// so widgets sharing the old material keep their picture; returns unchanged if no UITexture
    /// exists or loading fails.
    /// </summary>
    public void setCardImage(GameObject cardImage, string sImage)
    {
        UITexture image = cardImage.GetComponentInChildren<UITexture>();
        if (image == null)
        {
            return;
        }
        Texture2D tex2D = UIHelper.LoadTextureByName(sImage, ResUse.EmNormal);
        if (tex2D == null)
        {
            return;
        }
        Material newMaterial = new Material(image.material);
        newMaterial.mainTexture = tex2D;
        image.material = newMaterial;
    }
}
