
/// <summary>
/// A list entry whose three setters, called from elsewhere, show or hide a highlight and an
/// availability object and display a count.
/// </summary>
public class StoveEquipItem : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject sprLight;
    public UnityEngine.GameObject objCanStove;
    public UILabel labCount;

    public void IsSelected(bool isShow)
    {
        this.sprLight.gameObject.SetActive(isShow);
    }
    public void IsEnough(bool isEnough)
    {
        this.objCanStove.SetActive(isEnough);
    }
    public void SetCount(int count)
    {
        this.labCount.text = count.ToString();
    }
}
