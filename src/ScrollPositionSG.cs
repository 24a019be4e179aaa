/*
 * Reel-style spinner built on NGUI's UITweener. Each OnUpdate places the object between from and
 * to by the tween factor. A spin begins when the static Flags matches this instance's flag and
 * RstIndex holds a target, which is copied into resultIndex. A pass is counted when the factor
 * comes within ErrorValue of 0 and later within it of 1. After loop - 1 passes, reaching the
 * target row starts a slowdown. After loop passes, reaching it again stops the spin, resets state
 * and raises EvnGetResult. Locking blocks or cancels a spin.
 */
using UnityEngine;

// 死循环，正方向：先低后高，拉动后差速
[AddComponentMenu("NGUI/SanGuo/ScrollPosition")]
public class ScrollPositionSG : UITweener
{
	public delegate void Delegate_GetResult();
	//获得结果
	public static event Delegate_GetResult EvnGetResult;

	enum POS_STATUS
	{
		POS_UNKNOWN = 0,
		POS_LOWER = 1,
		POS_HIGHER = 2,
	}
	
	private Transform mTrans;
	
	/// <summary>
	/// Tween's lvaluee.
	/// </summary>
	
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	
	
	/// <summary>
	/// Tween target's localPosition.
	/// </summary>
	
	public Vector3 position { get { return cachedTransform.localPosition; } set { cachedTransform.localPosition = value; } }

	/// <summary>
	/// Starting value for the tween.
	/// </summary>
	//在当前位置插值用
	public Vector3 from;
	
	/// <summary>
	/// Ending value for the tween.
	/// </summary>
	//插值结束坐标
	public Vector3 to;
	//循环多少次
	public int loop = 5;
	//tween初始化速度
	private float initDuration = 0.0f;
	//指定坐标
	public float resultIndex = 0;
	public int flag = -1;
	public static int Flags = -1;
	public static int RstIndex = -1;
	//每一个item所占纵向长度
	public float itemHeight = 240f;
	// 减速幅度
	public float slowSpeed = 0.01f;
	// 最小速度
	public float lowestSpeed = 10f;

	private float ErrorValue = 0.1f;
	
	public bool testLock = false;
	private bool mIsLock = true;
	private string mLockSpriteName = "Sprite_Lock";
	public bool IsLock
	{
		get
		{
			return mIsLock;
		}

        set
        {
            mIsLock = value;

            if (SpriteLock != null)
            {
                if (SpriteLock != null)
                {
                    SpriteLock.alpha = mIsLock ? 1 : 0;
                }
            }
        }
	}

	private POS_STATUS PosStatus = POS_STATUS.POS_UNKNOWN;
	private int loopCount = 0;
	private bool slow = false;
	private bool proSlow = false;	
	private bool genResult = false;
	public bool start = false;

    public UISprite SpriteLock;

	void InitStatus()
	{
		slow = false;
		proSlow = false;
		genResult = false;
		PosStatus = POS_STATUS.POS_UNKNOWN;
		loopCount = 0;
		duration = initDuration;
	}

	public int GetFlag()
	{
		return flag;
	}

	public virtual void Start()
	{
		// Registration is silently refused when another instance already uses this flag, so flags
		// need to be unique. initDuration is captured here so that InitStatus can undo the
		// slowdown.
		ScrollPositionManager.GetInst().AddSP(this);
		initDuration = this.duration;
	}

	protected override void OnUpdate(float factor)
	{
		if (IsLock && start)
		{
			start = false;
		}
		// 测试锁
		if (testLock != IsLock)
		{
			IsLock = testLock;
		}
		if (!start
		    && Flags == flag
		    && RstIndex != -1)
		{
			resultIndex = RstIndex;
			start = true;
			// Clearing RstIndex consumes the request, so one request starts only one spin.
			RstIndex = -1;
		}

		if (start && !IsLock)
		{
			// 正常转动
			cachedTransform.localPosition = from * (1f - factor) + to * factor;

			if (slow
			    && duration < lowestSpeed)
			{
				// Duration grows by slowSpeed per update until it reaches lowestSpeed; a longer
				// duration makes each pass slower.
				duration += slowSpeed;
			}
			
			if (1f - factor >= 1f - ErrorValue)
			{
				//先到达底部
				PosStatus = POS_STATUS.POS_LOWER;
				
				// With loop 5, genResult is set at a low point once loopCount reaches 5, and
				// proSlow once it reaches 4.
				if (loopCount - loop >= 0)
				{
					genResult = true;
				}
				if (loop -loopCount <= 1)
				{
					proSlow = true;
				}
			}
			
			if (1f - factor < ErrorValue
			    && PosStatus == POS_STATUS.POS_LOWER)
			{
				//再到达顶部
				loopCount++;
				
				PosStatus = POS_STATUS.POS_HIGHER;
			}

			if (proSlow)
			{
				// Row index under the current position: with from.y 0, itemHeight 240 and y -500,
				// floor(500 / 240) = 2.
				float tmp = Mathf.Floor(( Mathf.Abs(cachedTransform.localPosition.y) - from.y ) / itemHeight);
				//到达制定位置，减速
				if (tmp == resultIndex)
				{
					slow = true;
				}
			}

			if (genResult)
			{
				float result = Mathf.Floor(( Mathf.Abs(cachedTransform.localPosition.y) - from.y ) / itemHeight);
				// 到达指定位置指定位置，抽出物品并停止
				if (result == resultIndex)
				{
					start = false;

					InitStatus();

					if (EvnGetResult != null)
					{
						EvnGetResult();
					}
				}
			}
		}
	}
	
	// 在TweenPosition的基础上修改
	public static TweenPosition Begin (GameObject go, float duration, Vector3 pos)
	{
		// Returns a plain TweenPosition, not this class, tweening from the object's current
		// position to pos.
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		return comp;
	}
}
