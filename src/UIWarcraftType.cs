/*
 * Builds a display panel for one strategy type. SetWarcraftInfo picks the name sprite for the
 * given type and turns each icon on or off using the scope flags from WarcraftManager.
 * SetWarcraftLength moves the panel next to a given item under the same parent and stretches both
 * background pieces to fit a count of rows.
 */
using UnityEngine;

//三十六计展示
public class UIWarcraftType : MonoBehaviour {
    //名字图片
    public UISprite sprName;
    /*背景图*/
    public Transform traBackground;
    public Transform traBackgroundKuang;
    /*各个图标*/
    public GameObject[] objType;

    /*设置兵法图片*/
    public void SetWarcraftInfo(WarcraftType type) {
        // Any type other than these four leaves the name sprite as it was.
        if (type == WarcraftType.ShiJi) {
            sprName.spriteName = "始计篇";
        } else if (type == WarcraftType.JunXin) {
            sprName.spriteName = "军形篇";
        } else if (type == WarcraftType.MouGong) {
            sprName.spriteName = "谋攻篇";
        } else if (type == WarcraftType.TianJie) {
            sprName.spriteName = "天劫篇";
        }

        bool[] objShow = WarcraftManager.GetInst().GetWarcraftScope(type);
        // Each icon takes the flag at the same index in the scope array.
        for (int idx = 0; idx < objType.Length; idx++) {
            objType[idx].SetActive(objShow[idx]);
        }
    }
    /*设置背景显示*/
    public void SetWarcraftLength(Transform item, int count) {
        this.transform.parent = item.parent;
        this.transform.localScale = Vector3.one;
        // The panel sits 43 units left of the item and 170 units above it.
        this.transform.localPosition = new Vector3(item.localPosition.x - 43f, item.localPosition.y + 170.0f, item.localPosition.z);

        int scaleOne = 80;//图标的高度
        int scaleTwo = 20;//为图标预留的高度

        // With count 2, the background height is 80 + 20 + 500 = 600, and the frame height is 80 +
        // 500 = 580.
        int scaleL = scaleOne + scaleTwo + 250 * count;
        int scaleLKuang = scaleOne + 250 * count;

        traBackground.localScale = new Vector3(traBackground.localScale.x, scaleL, 1);
        traBackgroundKuang.localScale = new Vector3(traBackgroundKuang.localScale.x, scaleLKuang, 1);
    }
}
