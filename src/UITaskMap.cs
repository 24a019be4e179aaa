/*
 * Runs a horizontally scrolling stage map. Stage items sit in a row on a monster layer, and
 * panning moves that layer and a grass layer by the full distance while three background layers
 * move at 1/2, 1/4 and 1/8 for parallax. AddMapMonster lays out each item m_fMonsterRange apart
 * and grows the scroll length. OnPress, OnDrag and Update turn touches into movement plus decaying
 * momentum, tracked in fCurMoveOffsetX. When that offset passes either end by more than
 * m_fhomeingOffset, RestrictWithinBounds springs the layers back. Clicks are hit-tested against
 * each item's box in screen space and reported through two static events.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITaskMap : IgnoreTimeScale
{
    public delegate void Delegate_OnClickMonster( GameObject go );
    /// <summary>
    /// Raised from OnClick with the stage item under the touch.
    /// </summary>
    public static event Delegate_OnClickMonster EvnClickMonster;

    public delegate void Delegate_OnClickBlank( GameObject go );
    /// <summary>
    /// Raised with null when a press begins, unless mShouldMove is None, and from OnClick when no
    /// stage item is hit.
    /// </summary>
    public static event Delegate_OnClickBlank EvnClickBlank;

    /// <summary>
    /// None disables press, drag and momentum handling, Nomarl allows dragging, and ToStart or
    /// ToEnd mean the map has been dragged past that end.
    /// </summary>
    public enum MoveDir
    {
        None                                = 0 ,
        Nomarl                              = 1 ,
        ToStart                             = 2 ,
        ToEnd                               = 3 ,
    }

    public GameObject m_goFront;
    public GameObject m_goMid;
    public GameObject m_goFar;

    public GameObject m_monsterItemLayer;
    private GameObject m_grassLayer;

    private List<GameObject> m_MonsterList      = new List<GameObject>();

    public float m_fMonsterRange                = 220;
    /// <summary>
    /// Current x offset of the map layers: 0 shows the first stage and -m_fMoveLength the last.
    /// Every move adds to it, and springing back snaps it to a bound.
    /// </summary>
    private float fCurMoveOffsetX;

    private float m_fTotalMonsterCount;
    /// <summary>
    /// Equals (stage count - 1) × m_fMonsterRange, set in AddMapMonster.
    /// </summary>
    private float m_fMoveLength;
    /// <summary>
    /// A drag delta larger than this many pixels on either axis marks the touch as a drag.
    /// </summary>
    private int mErrorPixel                     = 8;

    private Transform mTrans;
    private bool mPressed;
    private Transform mPressedStageArt;
    private int mTouches;
    private Vector3 mMomentum                   = Vector3.zero;
    /// <summary>
    /// Scales how much of each drag offset is added to momentum in OnDrag.
    /// </summary>
    private float momentumAmount                = 12f;

    private Vector3 mLastPos;
    private Plane mPlane;
    private bool mDraged;
    private bool bMomentMove                    = true;
    private bool bHoming;
    public float m_fhomeingOffset               = 30;
    public bool artTestMode;
    /// <summary>
    /// Cached move state, refreshed from the shouldMove getter on each press and before each
    /// relative move.
    /// </summary>
    private MoveDir mShouldMove                 = MoveDir.Nomarl;

    private bool m_bIsDragging                  = true;
    private int m_iTweenFactor;
    public int m_iTWEENFACTOR                   = 10;
    private Vector3 m_tvOffset                  = Vector3.zero;

    public bool Draged {
        get {
            return mDraged;
        }
    }
    /// <summary>
    /// Derived from the offset alone. With range 220, five stages (length 880) and homing offset
    /// 30, an offset of 40 gives ToStart, -915 gives ToEnd and -500 gives Nomarl. The getter never
    /// returns None.
    /// </summary>
    public MoveDir shouldMove {
        get {
            if ( fCurMoveOffsetX > m_fhomeingOffset ) {
                return MoveDir.ToStart;
            } else if ( fCurMoveOffsetX < -m_fMoveLength - m_fhomeingOffset ) {
                return MoveDir.ToEnd;
            } else {
                return MoveDir.Nomarl;
            }
        }
        set {
            mShouldMove = value;
            UIDebug.Log( "----->" + mShouldMove , UIDebugLogType.Debug );
        }
    }

    // Use this for initialization
    void Start()
    {
        mTrans = this.gameObject.transform;
        m_fTotalMonsterCount = 0;

        m_grassLayer = UIHelper.GetChildByName( this.gameObject , "Cao" , false , false );
    }

    /// <summary>
    /// Grass and stage layers move the full amount. The front, mid and far layers move only a
    /// fraction of x, while y and z are applied in full.
    /// </summary>
    void MoveAllLayer( Vector3 value )
    {
        m_grassLayer.transform.localPosition += value;
        m_monsterItemLayer.transform.localPosition += value;
        m_goFront.transform.localPosition += new Vector3( value.x / 2 ,value.y ,value.z );
        m_goMid.transform.localPosition += new Vector3( value.x / 4 ,value.y ,value.z );
        m_goFar.transform.localPosition += new Vector3( value.x / 8 ,value.y ,value.z );
    }

    /// <summary>
    /// Places one stage item at nIdx × m_fMonsterRange on the stage layer, builds its art, hit box
    /// and star display, and adds its star count to nStarAmont. The item must have the named
    /// children looked up below.
    /// </summary>
    public void AddMapMonster( int nIdx ,TaskLevelMonsterInfo monsterInfo ,GameObject go ,ref int nStarAmont )
    {
        float offset                            = nIdx * m_fMonsterRange;
        // All children are hidden first, and only the parts this stage needs are re-enabled.
        UIHelper.HideAllChild( go );

        // A non-zero byAnchor shows a half-portrait, the level label and a back effect; these are
        // only shown when a Texture_h child exists.
        if ( monsterInfo.byAnchor != 0 ) {
            var h                                   = UIHelper.GetChildByName( go ,"Texture_h" , true , false );
            if ( h != null ) {
                h.transform.parent.gameObject.SetActive( true );
                ImageInfo img                           = OldResourcesManger.GetInst().GetImage( monsterInfo.nHalfIconId );
                UITexture uit                           = h.GetComponent<UITexture>();
                if ( img != null ) {
                    UIHelper.SetRoleTexture( uit ,img.mImageID );
                }

                var lb                                  = UIHelper.GetChildByName( go ,"Label" , true , false );
                if ( lb != null ) {
                    lb.SetActive( true );
                    UILabel l                               = lb.GetComponent<UILabel>();
                    l.text                                  = monsterInfo.szLevelName;
                }
                var be = UIHelper.GetChildByName( go , "TX_guanka_beihou" , true , false );
                if(be)
                {
                    be.SetActive( true );
                }
            }
        } else {
            // Otherwise one of three scene animations from the TaskRes on MonsterBg is spawned as
            // a child of MonsterBg, replacing children named Texture.
            var lb = UIHelper.GetChildByName( go ,"Label" , true , false );
            var mb = UIHelper.GetChildByName( go ,"MonsterBg" , true , false );
            TaskRes taskres = mb.GetComponent<TaskRes>();
            UIHelper.DestroyChildren( go ,"Texture" );
            if ( lb != null && mb != null ) {
                int nTypeId = (int)( Random.value*2);

                mb.SetActive( true );
                #region 场景贴图
                nTypeId                             = (int)( Random.value*3);

                GameObject ani                      = (GameObject)Instantiate( taskres.Ani[nTypeId] );
                ani.transform.parent                = mb.transform;
                ani.transform.localPosition         = Vector3.zero;

                UITextureAni ta                     = ani.GetComponent<UITextureAni>();

                int nWidth                          = 0;
                int nHeight                         = 0;
                // The animation's localScale is used as its pixel size, with a fixed width and
                // height for each of the three animations.
                if ( nTypeId == 0 ) {
                    nWidth                              = 175;
                    nHeight                             = 205;
                } else if ( nTypeId == 1 ) {
                    nWidth                              = 195;
                    nHeight                             = 210;
                } else {
                    nWidth                              = 185;
                    nHeight                             = 175;
                }

                ani.transform.localScale = new Vector3( nWidth , nHeight , 0 );
                #endregion

                lb.SetActive( true );
                UILabel l                               = lb.GetComponent<UILabel>();
                l.text                                  = monsterInfo.szLevelName;
            }
        }

        // The hit box is 105×220 centred 25 above the pivot. For the team currently being played
        // it grows to 105×320, centred 55 above.
        Vector2 v2                              = new Vector2( 105 , 220 );
        float fPositionOffset = 25;
        if ( monsterInfo.nTeamId == TaskManager.GetInst().GetCurrentDoingTeamId( UITaskLev.m_nCurDifficult ) ) {
            v2.y += 100;
            fPositionOffset += 30;
        }

        BoxCollider bc                          = go.AddComponent<BoxCollider>();
        bc.center                               = new Vector3( 0 , fPositionOffset , 0 );
        bc.size                                 = (Vector3)( new Vector2( v2.x , v2.y ) );

        go.transform.parent                     = m_monsterItemLayer.transform;
        go.transform.localPosition              = new Vector3( offset , 0 , 0 );
        go.transform.localScale                 = new Vector3( 1 , 1 , 1 );

        // The team id is stored on the item so MoveToMonster can find it.
        UIUserData uid                          = go.AddComponent<UIUserData>();
        uid.nData                               = monsterInfo.nTeamId;
        m_MonsterList.Add( go );

        // Computed before the count increments, so it is (count - 1) × range: after the third
        // stage it is 2 × 220 = 440.
        m_fMoveLength                           = m_fTotalMonsterCount * m_fMonsterRange;
        m_fTotalMonsterCount++;

        // Add Star
        int nStarIdx                            = TaskManager.GetInst().GetTaskStarState( monsterInfo.nTeamId );
        nStarAmont += nStarIdx;
        GameObject goPanelStar                  = UIHelper.GetChildByName( go , "Star Panel" , true , false );
        if ( goPanelStar ) {
            goPanelStar.SetActive( true );
            UITaskStar uis                          = goPanelStar.GetComponent<UITaskStar>();
            uis.ShowStar( nStarIdx );
        }
    }

    public void MoveToMonster( int nMonsterId ,bool isClickBossHead = false )
    {
        // A pending m_iCurrentTaskID overrides the requested id when its successor is not the team
        // currently being played on difficulty 1. It is then cleared, so the override applies
        // once.
        if ( TaskManager.GetInst().m_iCurrentTaskID != 0
            && TaskManager.GetInst().m_iCurrentTaskID + 1 != TaskManager.GetInst().GetCurrentDoingTeamId( 1 ) ) {
            nMonsterId                              = TaskManager.GetInst().m_iCurrentTaskID;
            TaskManager.GetInst().m_iCurrentTaskID  = 0;
        }

        int nCount                              = m_MonsterList.Count;
        bool isHave                             = true;
        for ( int i = 0 ;i < nCount ;i++ ) {
            UIUserData uid                          = m_MonsterList[i].GetComponent<UIUserData>();
            if ( uid != null && nMonsterId == uid.nData ) {
                // Moving the layer by minus the item's x brings that item to the layer origin.
                // Parallax layers get half, a quarter and an eighth of the offset with weaker
                // springs.
                float offset                        = -m_MonsterList[i].transform.localPosition.x;
                SpringPosition.Begin( m_grassLayer.gameObject , new Vector3( offset , m_grassLayer.transform.localPosition.y , m_grassLayer.transform.localPosition.z ) , 16 );
                SpringPosition.Begin( m_monsterItemLayer.gameObject , new Vector3( offset , m_monsterItemLayer.transform.localPosition.y , m_monsterItemLayer.transform.localPosition.z ) , 16 );

                SpringPosition.Begin( m_goFront.gameObject , new Vector3( offset / 2 , m_goFront.transform.localPosition.y , m_goFront.transform.localPosition.z ) , 8 );
                SpringPosition.Begin( m_goMid.gameObject , new Vector3( offset / 4 , m_goMid.transform.localPosition.y , m_goMid.transform.localPosition.z ) , 4 );
                SpringPosition.Begin( m_goFar.gameObject , new Vector3( offset / 8 , m_goFar.transform.localPosition.y , m_goFar.transform.localPosition.z ) , 2 );
                fCurMoveOffsetX                     = offset;
                isHave                              = false;
                break;
            }
        }

        // No item matched. Only a boss-head click reports the locked-stage error; other callers
        // get no feedback.
        if(isHave && isClickBossHead)
        {
            UIPopupErrorManager.GetInst().ShowClientError( ErrCodeEnum.GuanQiaInLock , DialogType.Error , null , ErrCodeEnum.NULL , null );
        }
    }

    public void OnPress( bool pressed )
    {
        // Gives press feedback: the pressed item's art shrinks to 0.9 and is restored on release.
        // mPressedStageArt remembers it, so the scale is restored even if the release lands
        // elsewhere.
        Vector2 pos                             = UICamera.currentTouch.pos;
        GameObject monsterItem                  = IsClickOnMonster( pos );
        if ( !pressed && mPressedStageArt != null ) {
            mPressedStageArt.localScale             = Vector3.one;
            mPressedStageArt                        = null;
        }
        if ( monsterItem ) {
            Transform t                             = null;
            UIButtonScale uibs                      = null;
            // The item's art is the Texture child when present, otherwise MonsterBg.
            t                                       = monsterItem.transform.Find( "Texture" );
            if ( t == null ) {
                t                                       = monsterItem.transform.Find( "MonsterBg" );
            }
            uibs                                    = t.gameObject.GetComponent<UIButtonScale>();
            if ( uibs == null ) {
                uibs                                    = t.gameObject.AddComponent<UIButtonScale>();
            }
            uibs.isBig                              = true;
            if ( pressed ) {
                t.localScale                            = new Vector3( 0.9f , 0.9f , 0.9f );
                mPressedStageArt                        = t;
            } else {
                t.localScale                            = Vector3.one;
            }
        }


        if ( bHoming ) {
            UIDebug.LogError( "回弹中" );
        }
        // Scale feedback above still runs when movement is disabled; only the drag setup below is
        // skipped.
        if ( !enabled || !gameObject.active || mShouldMove == MoveDir.None )
            return;

        // Tracks how many touches are down: +1 on press, -1 on release.
        mTouches                                += pressed ?
            1 : -1;
        mShouldMove                             = shouldMove;   // 判断是否要移动
        mPressed                                = pressed;
        if ( pressed ) {// if pressed
            if ( EvnClickBlank != null )
                EvnClickBlank( null );

            mDraged                                 = false;
            mMomentum                               = Vector3.zero;
            DisableSpring();
            UIDebug.LogError( "bMomentMove is false" );
            // Later drag points are projected onto a plane through this hit point, facing the
            // map's back direction, so OnDrag can measure world offsets.
            mLastPos                                = UICamera.lastHit.point;
            mPlane                                  = new Plane( mTrans.rotation * Vector3.back , mLastPos );
        } else {
            // On release, if the map is past either end, it springs back to that bound.
            RestrictWithinBounds();
        }
    }

    public void OnDrag( Vector2 delta )
    {
        // MoveRelative refreshes mShouldMove, so once a drag pushes the offset past a bound,
        // further drag calls stop until the next press.
        if ( !enabled || !gameObject.active || mShouldMove != MoveDir.Nomarl )
            return;

        // Past either end, dragging is blocked unless artTestMode is on.
        if ( fCurMoveOffsetX > m_fhomeingOffset || fCurMoveOffsetX < -m_fMoveLength - m_fhomeingOffset ) {//特殊判断
            if ( !artTestMode ) {
                return;
            }
        }

        UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
        Ray ray                                 = UICamera.currentCamera.ScreenPointToRay( UICamera.currentTouch.pos );
        float dist                              = 0f;
        if ( Mathf.Abs( delta.x ) > mErrorPixel || Mathf.Abs( delta.y ) > mErrorPixel ) { // 判断拖动
            mDraged                                 = true;
        }
        if ( mPlane.Raycast( ray , out dist ) ) {
            Vector3 currentPos                      = ray.GetPoint( dist );
            Vector3 offset                          = currentPos - mLastPos;
            mLastPos                                = currentPos;

            // The offset is converted to local space, its y and z are zeroed, and it is converted
            // back, so only horizontal panning remains.
            if ( offset.x != 0f || offset.y != 0f ) {
                offset                                  = mTrans.InverseTransformDirection( offset );
                offset.Scale( new Vector3( 1f , 0f , 0f ) );
                offset                                  = mTrans.TransformDirection( offset );
            }
            // Momentum moves 67% of the way toward momentum + offset × 0.12, so fast drags build
            // up coasting speed.
            mMomentum                               = Vector3.Lerp( mMomentum , mMomentum + offset*( 0.01f*momentumAmount ) , 0.67f );
            MoveAbsolute( offset );
        }
    }

    public void OnClick()
    {
        Vector2 pos                             = UICamera.currentTouch.pos;
        GameObject monsterItem                  = IsClickOnMonster( pos );
        if ( null != monsterItem ) {

            if ( EvnClickMonster != null )
                EvnClickMonster( monsterItem );
        } else {
            if ( EvnClickBlank != null )
                EvnClickBlank( monsterItem );
        }
    }
    GameObject IsClickOnMonster( Vector2 clickPos )
    {
        for ( int i = 0 ;i < m_MonsterList.Count ;i++ ) {
            Vector3 v                               = UICamera.currentCamera.WorldToScreenPoint( m_MonsterList[i].transform.position );
            BoxCollider bc                          = m_MonsterList[i].GetComponent<BoxCollider>();
            if ( bc != null ) {
                // The hit rectangle is in screen pixels around the item's screen position,
                // treating the collider's size and centre as pixels. For example, screen position
                // (400, 300), size 105×220 and centre (0, 25) give x 347.5–452.5 and y 215–435.
                Vector2 leftBottom                      = new Vector2( v.x - bc.size.x/2 + bc.center.x , v.y - bc.size.y/2 + bc.center.y );
                Vector2 rightTop                        = new Vector2( v.x + bc.size.x/2 + bc.center.x , v.y + bc.size.y/2 + bc.center.y );
                if ( clickPos.x >= leftBottom.x && clickPos.y >= leftBottom.y && clickPos.x <= rightTop.x && clickPos.y <= rightTop.y )
                    return m_MonsterList[i];
            }
        }

        return null;
    }

    public void DisableSpring()
    {
        // Stopping every layer's spring lets a new press take over immediately instead of fighting
        // a spring still in motion.
        SpringPosition sp                       = m_monsterItemLayer.GetComponent<SpringPosition>();
        if ( sp != null )
            sp.enabled                              = false;

        sp                                      = m_goFront.GetComponent<SpringPosition>();
        if ( sp != null )
            sp.enabled                              = false;

        sp                                      = m_grassLayer.GetComponent<SpringPosition>();
        if ( sp != null )
            sp.enabled                              = false;

        sp                                      = m_goMid.GetComponent<SpringPosition>();
        if ( sp != null )
            sp.enabled                              = false;


        sp                                      = m_goFar.GetComponent<SpringPosition>();
        if ( sp != null )
            sp.enabled                              = false;

        sp                                      = m_monsterItemLayer.GetComponent<SpringPosition>();
        if ( sp != null )
            sp.enabled                              = false;
    }

    public void RestrictWithinBounds()
    {
        // Past the end, every layer springs to -m_fMoveLength scaled by its parallax factor; past
        // the start, to 0. In artTestMode the layers stay put and only the offset is reset.
        if ( mShouldMove == MoveDir.ToEnd ) {// 移动这么几关

            if ( !artTestMode ) {
                SpringPosition.Begin( m_grassLayer.gameObject , new Vector3( -m_fMoveLength , m_grassLayer.transform.localPosition.y , m_grassLayer.transform.localPosition.z ) , 16 );
                SpringPosition.Begin( m_monsterItemLayer.gameObject , new Vector3( -m_fMoveLength , m_monsterItemLayer.transform.localPosition.y , m_monsterItemLayer.transform.localPosition.z ) , 16 );

                SpringPosition.Begin( m_goFront.gameObject , new Vector3( -m_fMoveLength / 2 , m_goFront.transform.localPosition.y , m_goFront.transform.localPosition.z ) , 8 );
                SpringPosition.Begin( m_goMid.gameObject , new Vector3( -m_fMoveLength / 4 , m_goMid.transform.localPosition.y , m_goMid.transform.localPosition.z ) , 4 );
                SpringPosition.Begin( m_goFar.gameObject , new Vector3( -m_fMoveLength / 8 , m_goFar.transform.localPosition.y , m_goFar.transform.localPosition.z ) , 2 );
            }
            fCurMoveOffsetX                         = -m_fMoveLength;
            UIDebug.LogError( "MoveDir.ToEnd" );
        } else if ( mShouldMove == MoveDir.ToStart ) {

            if ( !artTestMode ) {
                SpringPosition.Begin( m_grassLayer.gameObject , new Vector3( 0 , m_grassLayer.transform.localPosition.y , m_grassLayer.transform.localPosition.z ) , 16 );
                // 用SpringPosition控制  m_monsterItemLayer
                SpringPosition.Begin( m_monsterItemLayer.gameObject , new Vector3( 0 , m_monsterItemLayer.transform.localPosition.y , m_monsterItemLayer.transform.localPosition.z ) , 16 );
                SpringPosition.Begin( m_goFront.gameObject , new Vector3( 0 , m_goFront.transform.localPosition.y , m_goFront.transform.localPosition.z ) , 8 );
                SpringPosition.Begin( m_goMid.gameObject , new Vector3( 0 , m_goMid.transform.localPosition.y , m_goMid.transform.localPosition.z ) , 4 );
                SpringPosition.Begin( m_goFar.gameObject , new Vector3( 0 , m_goFar.transform.localPosition.y , m_goFar.transform.localPosition.z ) , 2 );
            }
            fCurMoveOffsetX                         = 0;
            UIDebug.LogError( "MoveDir.ToStart" );
        }
    }

    void MoveAbsolute( Vector3 absolute )
    {
        // Subtracting the transformed origin cancels the translation, leaving the world offset
        // expressed as a local direction.
        Vector3 a                               = mTrans.InverseTransformPoint( absolute );
        Vector3 b                               = mTrans.InverseTransformPoint( Vector3.zero );
        MoveRelative( a - b );
    }

    void MoveRelative( Vector3 relative )
    {
        // The state is taken from the offset before this move is added, so it reflects where the
        // map was.
        mShouldMove                             = shouldMove;
        fCurMoveOffsetX                         += relative.x;
        MoveAllLayer( relative );
    }

    // Update is called once per frame
    void Update()
    {
        float delta = UpdateRealTimeDelta();
        // After release, momentum decays through SpringDampen with strength 9 over real unscaled
        // time. Each step moves the map and re-checks bounds, and bHoming stays true while
        // coasting.
        if ( mShouldMove != MoveDir.None && !mPressed ) {
            if ( mMomentum.magnitude > 0.0001f ) {
                Vector3 offset                          = NGUIMath.SpringDampen( ref mMomentum , 9f , delta );
                MoveAbsolute( offset );
                RestrictWithinBounds();
                bHoming                                 = true;
                return;
            } else if ( bHoming ) {
                bHoming                                 = false;
            }
        }

        // Logs roughly every 30 frames while bMomentMove is false.
        if ( !bMomentMove && Time.frameCount % 30 == 0 ) {
            UIDebug.LogError( "bMomentMove is false" );
        }
    }
}
