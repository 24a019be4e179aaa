/*
 * Fills one equipment entry. InitEquipmentInto first maps the equipment position to a localized
 * type name, or to " type error" for any other position. It then writes the type icon, type name,
 * item name, description and equipment icon. Each widget left unassigned is skipped on its own, so
 * a partly wired prefab still shows the remaining fields.
 */
using UnityEngine;

public class UIEquipmentIntoItem : MonoBehaviour {

    public UISprite m_SpriteEquipTypeName;  //装备部位类型
    public UILabel m_LabelEquipTypeName;
    public UILabel m_LabelEquipName;        //装备名
    public UILabel m_LabelDescription;      //描述
    public UIEquipment m_EquipmentScript;   //装备图标

    public void InitEquipmentInto(EquipTemplateInfo info, string description)
    {
        // A null template leaves the entry in whatever active state it already had.
        if (info == null)
        {
            return;
        }
        // Activated before the fields are filled, so a hidden pooled entry becomes visible once it
        // is reused.
        gameObject.SetActive(true);

        string typename = string.Empty;
        switch (info.pos)
        {
        case EquipPosition.Weapon:
            typename = UIHelper.GetString(ErrCodeEnum.Weapon, null);
            break;
        case EquipPosition.Panzer:
            typename = UIHelper.GetString(ErrCodeEnum.Armour, null);
            break;
        case EquipPosition.Horse:
            typename = UIHelper.GetString(ErrCodeEnum.Horse, null);
            break;
        case EquipPosition.Treasure:
            typename = UIHelper.GetString(ErrCodeEnum.Treasure, null);
            break;
        // Any position outside the four handled ones shows this fixed English text in place of a
        // localized name.
        default:
            typename = " type error";
            break;
        }

        if (null != m_SpriteEquipTypeName)
        {
            // The type icon comes from the template itself rather than from the switch above.
            m_SpriteEquipTypeName.spriteName = info.GetIconNamePosition();
        }
        if (null != m_LabelEquipTypeName)
        {
            m_LabelEquipTypeName.text = typename;
        }
        if (null != m_LabelEquipName)
        {
            m_LabelEquipName.text = info.name;
        }
        if (null != m_LabelDescription)
        {
            m_LabelDescription.text = description;
        }
        if (null != m_EquipmentScript)
        {
            m_EquipmentScript.InitEquipIcon(info, false);       //为UIEquipment script 提供信息去修改图标
        }
    }
}
