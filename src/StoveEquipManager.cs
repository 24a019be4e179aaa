/*
 * Keeps one lazily created instance that packs the given equipment ids, the login user name and
 * the login key into a byte-keyed dictionary, then sends it to the server as a single request.
 */
using System;
using System.Collections.Generic;
using CardGame;
using Enums = CardGame.Enums;
public class StoveEquipManager 
{
    private StoveEquipManager() { }
    private static StoveEquipManager instance = null;
    public static StoveEquipManager GetInst()
    {
        if (instance == null)
        {
            instance = new StoveEquipManager();
        }
        return instance;
    }
    public Enums.EquipFuseRequestInfo currInfo = new Enums.EquipFuseRequestInfo();
    public void RequestEquipStove(long[] ids)
    {
        // Starts empty and is filled by ToDictionary below, so the request carries just the
        // entries that call adds.
        Dictionary<byte, Object> hashtable = new Dictionary<byte, Object>();
        Enums.EquipFuseRequestInfo info = new Enums.EquipFuseRequestInfo(SanGuoLogin.UserName, ids, SanGuoLogin.SSECRET_KEY);  
        info.ToDictionary(ref hashtable);
        SanGuoClient.GetActiveInst().Request(TSSGServerEvent.GameEquipmentOpEquipmentFuse, hashtable, true, 0, false, false);
    }

}
