/*
 * Keeps one shared instance that, once Init runs, listens to AnimPanel's event fired before the
 * game scene is hidden and receives the UI type involved; it also exposes five static
 * parameterless events.
 */
using SanGuo.Common;

public class GameSceneMgr
{
    public GameSceneMgr()
    {
    }

    public delegate void Delegate_GSM_BH_Atlas();
    public static event Delegate_GSM_BH_Atlas EvnGSM_BH_Atlas;
    public delegate void Delegate_GSM_BH_Combine();
    public static event Delegate_GSM_BH_Combine EvnGSM_BH_Combine;
    public delegate void Delegate_GSM_BH_Task();
    public static event Delegate_GSM_BH_Task EvnGSM_BH_Task;
    public delegate void Delegate_GSM_BH_Mall();
    public static event Delegate_GSM_BH_Mall EvnGSM_BH_Mall;
    public delegate void Delegate_GSM_BH_Queue();
    public static event Delegate_GSM_BH_Queue EvnGSM_BH_Queue;

    /// <summary>
    /// Created with the type, so GetInst never returns null.
    /// </summary>
    static private GameSceneMgr instance = new GameSceneMgr();

    static public GameSceneMgr GetInst()
    {
        return instance;
    }

    public void Init()
    {
        InitDelegate();
    }

    void InitDelegate()
    {
        // Each call adds another subscription, so calling Init twice runs the handler twice per
        // hide.
        AnimPanel.EvnBeforeHideGameScene += new AnimPanel.Delegate_HideGameScene_Before(OnBeforeHideGameScene);
    }

    void OnBeforeHideGameScene(GameUIType type)
    {
		switch (type)
        {
        }
    }
}
