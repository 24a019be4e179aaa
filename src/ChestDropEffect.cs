/*
 * Drops a chest effect into view and spawns a named box prop for it. StartEffect places the object
 * at DropTop, clones Box1 under BoxPar with the configured local position and scale, and raises
 * the static EvnPlayTreasureCard event. Releasing a press on the object raises EvnDropChestOpend
 * and removes the box, and SetVisible(false) removes it too.
 */
using UnityEngine;

public class ChestDropEffect : IgnoreTimeScale
{

    public Vector3 DropTop = Vector3.zero;
    public Vector3 DropBottom = Vector3.zero;
    public Vector3 DropDirection = Vector3.zero;

    public float ErrorValue = 0.4f;

    public Vector3 HidePos = Vector3.zero;

    public float DropSpeed;
    public float DropSpeedInc;

    public float mCurrentSpeed = 0f;

    private Vector3 mTargetPos = Vector3.zero;
    private Vector3 mStartPos = Vector3.zero;

    public int mFlag;

    private bool mStart = false;

    public delegate void Delegate_DropChest_Opend();
    public event Delegate_DropChest_Opend EvnDropChestOpend;

    public Transform Box1;

    public GameObject BoxPar;

    public Vector3 BoxPos;
    public Vector3 BoxScale;

    public static event Delegate_PlayTreasureCard EvnPlayTreasureCard;

    public delegate void Delegate_PlayTreasureCard();

    private string BoxName = "TaskBox";

    public bool Start_Debug;

    public void StartEffect()
    {
        SetVisible(true);

        mStartPos = DropTop;
        transform.localPosition = DropTop;
        mCurrentSpeed = DropSpeed;

        Transform srcBox = (Transform)Instantiate(Box1, transform.localPosition, transform.localRotation);
        srcBox.parent = BoxPar.transform;
        srcBox.transform.localPosition = BoxPos;
        srcBox.transform.localScale = BoxScale;
        // SetVisible and OnPress find the clone again by this fixed name. GameObject.Find returns
        // a single match, so if StartEffect runs twice without a removal, each later call destroys
        // only one clone.
        srcBox.name = BoxName;

        if(EvnPlayTreasureCard!=null)
        {
            EvnPlayTreasureCard();
        }
    }

	void Start () 
    {
	}

    public void SetVisible(bool bVisible)
    {
        // Hiding moves the object to HidePos instead of deactivating it.
        transform.localPosition = bVisible ? DropTop : HidePos;  
        if( !bVisible )
        {
            GameObject obj = GameObject.Find(BoxName);

             if(obj!=null)
             {
                 Destroy(obj);
             }
        }
    }

	void Update () 
    {
	}

    void OnPress(bool bPress)
    {
        // Acts only on release (bPress false); the press-down call does nothing.
        if(!bPress)
        {
            if( EvnDropChestOpend!=null )
            {
                EvnDropChestOpend();
            }

            GameObject obj = GameObject.Find(BoxName);

             if(obj!=null)
             {
                 Destroy(obj);
             }
        }
    }
}
