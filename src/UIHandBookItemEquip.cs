/*
 * Shows one equipment entry: the first InitItem creates an equipment frame under traFather, resets
 * its local position and scale, and caches its UIEquipment; later calls reuse that frame and only
 * refresh the name and icon.
 */
using UnityEngine;

public class UIHandBookItemEquip : MonoBehaviour
{

    public GameObject traFather;
    public UILabel labName;
    UIEquipment scrEquip;

    public void InitItem(EquipTemplateInfo info)
    {
        if (this.scrEquip == null)
        {
            GameObject objEquip = UIHelper.GetEquipKuang(this.traFather);
            objEquip.SetActive(true) ;
            objEquip.transform.localPosition = Vector3.zero;
            objEquip.transform.localScale = Vector3.one;
            this.scrEquip = objEquip.GetComponent<UIEquipment>();
            
        }
        this.labName.text = info.name;
        this.scrEquip.InitEquipIcon(info);
    }
}
