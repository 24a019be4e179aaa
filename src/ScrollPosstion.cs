using UnityEngine;

// 死循环，正方向：先低后高，拉动后差速
[AddComponentMenu("NGUI/SanGuo/ScrollPosition")]
public class ScrollPosstion : IgnoreTimeScale
{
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
	public int lopp = 5;
	//指定坐标
	public float resultIndex = 0;
	//每一个item所占纵向长度
	public float itemHeight = 240f;
	// 减速幅度
	public float slowSpeed = 0.01f;
	// 最小速度
	public float lowestSpeed = 10f;

	// 在TweenPosition的基础上修改
	public static TweenPosition Begin (GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		return comp;
	}
}
