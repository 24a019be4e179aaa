/*
 * Test component that, once activated, starts a line-path fight effect on the object given to its
 * constructor, using fixed parameters. ActiveComponent runs Init, which runs CreateComponent,
 * where the effect is created.
 */
using UnityEngine;


using System.Collections.Generic;

using Assets.Script.Effect.Fight.FightEnum;
using Assets.Script.Effect.Fight.FightEvent;

public class ForTest : ComponentBase {

	private GameObject mTestObject;

	public ForTest(FightEventData data, GameObject testObject) : base(data)
	{
		mTestObject = testObject;
	}

	public override void ActiveComponent ()
	{
		Init ();
	}

	public override void Init ()
	{
		CreateComponent ();
	}	
	
	public override void CreateComponent ()
	{
		base.CreateComponent ();
		mComponentType = ComponentType.CT_ForTest;
		
		// Hard-coded values: the path runs from y=400 to y=-400 at x=0, the scale entries go from
		// 100 to 800, auto-reverse is on and the interval is 2.0.
		Dictionary<byte, object> para = new Dictionary<byte, object> ();
		para [(byte)ParameterCode.StartPos] = new Vector3 (0f, 400f, 0f);
		para [(byte)ParameterCode.EndPos] = new Vector3 (0f, -400f, 0f);
		para [(byte)ParameterCode.StartSale] = 100f;
		para [(byte)ParameterCode.EndSale] = 800f;
		para [(byte)ParameterCode.bRealunching] = false;
		para [(byte)ParameterCode.bAutoReverse] = true;
		para [(byte)ParameterCode.fPX] = new Vector3 (800f,200f,0f);
		para [(byte)ParameterCode.fPY] = new Vector3 (-800f,-200f,0f);
		para[(byte)ParameterCode.fInterval]=(float)2.0f;
		
		FightEffectManager.GetInst ().AddEffect (FightEffectManager.FightEffectType.FET_LinePath, mTestObject, para, true,true);
	}
}
