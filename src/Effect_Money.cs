/*
 * Shows a money effect and reports when it has played. Each EvnEffectMoney raised by
 * OldTaskManager spawns a copy of EffectMoney under Parent, raises EvnPlayTreasureMoney and
 * restarts a real-time timer. Update then counts real time while StartTime is set and raises
 * EvnOnMoenyEffectPlayDone once the timer passes the 3 s delay.
 */
using UnityEngine;

public class Effect_Money : IgnoreTimeScale
{
    public delegate void Delegate_MoneyEffectPlayDone();
    public delegate void Delgate_PlayTreasureMoney();
    public static event Delegate_MoneyEffectPlayDone EvnOnMoenyEffectPlayDone;
    public static event Delgate_PlayTreasureMoney EvnPlayTreasureMoney;

    public Transform EffectMoney;
    public GameObject Parent;
    public bool StartTime = false;
    public static string mMoneyEffectName = "TaskMoneyEffect";//银币钻石经验 特效

    //rewardchest
    private int mChestRewardExp;
    private int mChestRewardSiliver;
    //rewardchest
    
    private float mTimer = 0;	   
    public bool StartEffectMoneySwitch = false;
    private float mDelayTime =3;

    void Start()
    {
        // Subscribes on a static event; the handler is removed again in OnDestroy.
        OldTaskManager.EvnEffectMoney += new OldTaskManager.DelegateEffectMoney(StartEffectMoney);
    }

    void OnDestroy()
    {
        OldTaskManager.EvnEffectMoney -= new OldTaskManager.DelegateEffectMoney(StartEffectMoney);
    }

    void StartEffectMoney()
    { 
         StartTime = true; 

         // The copy is created at this object's local position and rotation, then reparented and
         // placed at a fixed local offset with unit scale.
         Transform obj = (Transform)Instantiate(EffectMoney, transform.localPosition, transform.localRotation);
         if (EvnPlayTreasureMoney != null)
         {
            EvnPlayTreasureMoney();
         }
         
         if (obj != null)
         {
             obj.name = mMoneyEffectName;    

             obj.parent = Parent.transform;
             obj.localPosition = new Vector3(0,-0.48f,0);
             obj.localScale    = new Vector3(1,1,1);
         }

         // Because the timer is reset here, a new trigger while the timer is running restarts the
         // 3 s wait.
         mTimer = 0;
        //IgnoreTimeScale类 只是用来 计时的 
         UpdateRealTimeDelta();   
        
    }

    void Update()
    {
        if (StartTime)
        {
            //update 是游戏开始启用的方法,所以需要将每次开始启用的时间加起来        
            float delta =  UpdateRealTimeDelta();   
            mTimer += delta ;           
            // Done once mTimer exceeds mDelayTime by 0.01 s; StartTime is then cleared, so the
            // event fires once per trigger.
            if (mTimer - mDelayTime >= 0.01f)
            {
                if (EvnOnMoenyEffectPlayDone != null)
                    EvnOnMoenyEffectPlayDone() ;

                    StartTime = false; //每次用 完之后 需要重置给false
            }
        }
     
    }


}
