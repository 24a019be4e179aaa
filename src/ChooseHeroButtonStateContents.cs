/*
 * Lets the player pick one of five heroes and then confirm the choice. Start finds five child
 * textures by their exact object names and keeps them in UIT1 to UIT5. ChildButtonClicked uses
 * those fields: it shows one texture and stores the matching hero number on
 * NickInfoController.s_currentNickinfo, or it confirms the choice. Start must run before any click
 * is handled.
 */
using UnityEngine;

public class ChooseHeroButtonStateContents : MonoBehaviour
{
    public delegate void Delegate_StartLoading();
    /// <summary>
    /// This event is raised only for id 8010. Because it is static, listeners subscribe on the
    /// class rather than on an instance.
    /// </summary>
    public static event Delegate_StartLoading EvnStartLoading;

    /// <summary>
    /// UIT1 to UIT5 are shown by ids 8000 to 8004 in ChildButtonClicked. Each one is assigned only
    /// when a child with the matching name is found.
    /// </summary>
    private UITexture UIT1;
    private UITexture UIT2;
    private UITexture UIT3;
    private UITexture UIT4;
    private UITexture UIT5;

    // Use this for initialization
    void Start()
    {
        // Unity's default search also checks this object itself and skips inactive children.
        UITexture[] UITextureTS = GetComponentsInChildren<UITexture>();
        foreach (UITexture oUITexture in UITextureTS)
        {
            // CompareTo returns 0 only for an equal name. If two children share a name, the one
            // found later overwrites the field.
            if (oUITexture.name.CompareTo("Texture 关羽 彩色") == 0)
            {
                UIT1 = oUITexture;
                // Only UIT1 is switched on at start. The other textures keep whatever enabled
                // state they already had.
                UIT1.enabled = true;
            }
            if (oUITexture.name.CompareTo("Texture 周瑜 彩色") == 0)
            {
                UIT2 = oUITexture;
            }
            if (oUITexture.name.CompareTo("Texture 张辽 彩色") == 0)
            {
                UIT3 = oUITexture;
            }
            if (oUITexture.name.CompareTo("Texture 貂蝉 彩色") == 0)
            {
                UIT4 = oUITexture;
            }
            if (oUITexture.name.CompareTo("Texture 赵云 彩色") == 0)
            {
                UIT5 = oUITexture;
            }
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Ids 8000 to 8004 show exactly one texture and store heroes 1 to 5. For example, 8002 enables
    /// only UIT3 and stores 3. Id 8010 confirms the choice, and any other id does nothing.
    /// </summary>
    private void ChildButtonClicked(int index)
    {
        switch (index)
        {
            case 8000:
                UIT1.enabled = true;
                UIT2.enabled = false;
                UIT3.enabled = false;
                UIT4.enabled = false;
                UIT5.enabled = false;
                NickInfoController.s_currentNickinfo.SetCurrentHero(1);
                break;
            case 8001:
                UIT1.enabled = false;
                UIT2.enabled = true;
                UIT3.enabled = false;
                UIT4.enabled = false;
                UIT5.enabled = false;
                NickInfoController.s_currentNickinfo.SetCurrentHero(2);
                break;
            case 8002:
                UIT1.enabled = false;
                UIT2.enabled = false;
                UIT3.enabled = true;
                UIT4.enabled = false;
                UIT5.enabled = false;
                NickInfoController.s_currentNickinfo.SetCurrentHero(3);
                break;
            case 8003:
                UIT1.enabled = false;
                UIT2.enabled = false;
                UIT3.enabled = false;
                UIT4.enabled = true;
                UIT5.enabled = false;
                NickInfoController.s_currentNickinfo.SetCurrentHero(4);
                break;
            case 8004:
                UIT1.enabled = false;
                UIT2.enabled = false;
                UIT3.enabled = false;
                UIT4.enabled = false;
                UIT5.enabled = true;
                NickInfoController.s_currentNickinfo.SetCurrentHero(5);
                break;
            case 8010://确定选择，进入大厅
                // The null check skips the event when nothing is subscribed. The nickname request
                // is sent either way, after any listeners have run.
                if (EvnStartLoading != null)
                {
                    EvnStartLoading();
                }
                NickInfoController.s_currentNickinfo.RequestSetNickInfo();
                break;
            default:
                break;
        }
    }
}
