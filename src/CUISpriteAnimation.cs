using UnityEngine;

/// <summary>
/// Rolls the sprite through m_strFrameName1..m_iFrameCount while m_bIsPlayAnimation is set; after
/// m_fPlayTime seconds it raises EvnAnimStop with the frame it shows (as the dice of the nick
/// screen, whose handler stops it).
/// </summary>
public class CUISpriteAnimation : MonoBehaviour
{
    public delegate void Delegate_AnimStop(int iFrame);

    public static event Delegate_AnimStop EvnAnimStop;

    public bool m_bIsPlayAnimation = false;
    public string m_strFrameName = "dice_num";
    public int m_iFrameCount = 6;
    public float m_fFrameTime = 0.05f;
    public float m_fPlayTime = 1f;

    private UISprite mSprite;
    private int mFrame = 1;
    private float mFrameTimer = 0f;
    private float mPlayTimer = 0f;

    void Awake()
    {
        mSprite = GetComponent<UISprite>();
    }

    void Update()
    {
        if (!m_bIsPlayAnimation || mSprite == null)
        {
            mPlayTimer = 0f;
            return;
        }
        mPlayTimer += Time.deltaTime;
        mFrameTimer += Time.deltaTime;
        if (mFrameTimer >= m_fFrameTime)
        {
            mFrameTimer = 0f;
            mFrame = mFrame % m_iFrameCount + 1;
            mSprite.spriteName = m_strFrameName + mFrame;
        }
        if (mPlayTimer >= m_fPlayTime)
        {
            mPlayTimer = 0f;
            if (EvnAnimStop != null)
            {
                EvnAnimStop(mFrame);
            }
        }
    }
}
