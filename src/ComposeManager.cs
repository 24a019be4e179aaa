/*
 * Lazily created singleton that builds lookups of stone items and sends combine requests to the
 * server. AllStoneInfo asks the item manager for every stone item and rebuilds a new id-keyed
 * dictionary on each read, so callers get a snapshot rather than shared state. RequestCompose
 * packs the login name, the source item id and the login key field into a byte-keyed parameter
 * dictionary and sends it as operation 180 through the active client.
 */
using System.Collections.Generic;
using Assets.Script.Item;
using CardGame.Enums;
using ExitGames.Client.Photon;

public class ComposeManager
{
    #region Variant
    private static ComposeManager instance=null;
    public SparCombineRequestInfo currInfo = new SparCombineRequestInfo();

    #endregion

    #region Properties
    public Dictionary<int,ItemInfo>AllStoneInfo
    {
        get 
        {
            List<ItemInfo> items = ItemManager.getInstance().getItemList(ItemType.ItemType_Stone);
            Dictionary<int, ItemInfo> tempDict = new Dictionary<int, ItemInfo>();
            foreach (ItemInfo info in items)
            {
                // Dictionary.Add throws ArgumentException if two stone items report the same id.
                tempDict.Add(info.getId(), info);
            }
            return tempDict;
        }
    }
    #endregion

    #region Method
    private ComposeManager()
    {

    }

    public static ComposeManager GetInst()
    {
        if (instance == null)
        {
            instance = new ComposeManager();
        }
        return instance;
    }
    public void RequestCompose(int fromId)
    {
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        SparCombineRequestInfo sparInfo = new SparCombineRequestInfo(SanGuoLogin.UserName, fromId, SanGuoLogin.SSECRET_KEY);
        sparInfo.ToDictionary(ref dict);
        SanGuoClient.GetActiveInst().Request((byte)180, dict, true);
    } 

    #endregion

}
