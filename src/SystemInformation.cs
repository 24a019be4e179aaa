/*
 * Exposes device, network and screen facts as static properties. The device and channel ids are
 * requested from the native SDK through CSDKManager first, and the device id falls back to Unity's
 * SystemInfo when no SDK result comes back.
 */
using UnityEngine;

public class SystemInformation
{
    public static string DeviceID
    {
        get
        {
            CSDKManager.CSDKBaseInfo TempInfo = new CSDKManager.CSDKBaseInfo(CSDKManager.EContentType.TypeDeviceBaseInfo, string.Empty);
            bool bResult = CSDKManager.GetSDKInstance().GetSDKContent(TempInfo);
            if (bResult)
            {
                // The SDK returns fields separated by |, and the first field is the device id.
                // Without an SDK result, Unity's identifier is used with hyphens removed and
                // lower-cased, e.g. AB-CD becomes abcd.
                string[] szBaseInfo = TempInfo.ReturnInfo.Split('|');
                if (szBaseInfo != null && szBaseInfo.Length > 0)
                {
                    return szBaseInfo[0];
                }
            }
            
            return SystemInfo.deviceUniqueIdentifier.Replace("-", string.Empty).ToLower();
        }
    }

    public static string DeviceModel
    {
        get
        {
            return SystemInfo.deviceModel;
        }
    }

    public static string SystemHardware
    {
        get
        {
           return SystemInfo.deviceName;
        }
    }

    public static bool IsLowEndDevice
    {
        get
        {
            // A device counts as low end only with exactly one processor and under 400 MB of
            // system memory; a one-core device with 512 MB is not low end.
            if (1 == SystemInfo.processorCount && SystemInfo.systemMemorySize < 400)
            {
                return true;
            }
            return false;
        }
    }
    
    public static string SystemSoftware
    {
        get
        {
            return SystemInfo.operatingSystem;
        }
    }

    public static int PlatID
    {
        get
        {
            return 1;
        }
    }

    public static string ChannelID
    {
        get 
        {
            CSDKManager.CSDKBaseInfo TempInfo = new CSDKManager.CSDKBaseInfo(CSDKManager.EContentType.TypeChannelID, string.Empty);
            bool bResult = CSDKManager.GetSDKInstance().GetSDKContent(TempInfo);
            if (bResult)
            {
                return TempInfo.ReturnInfo;
            }
            // Empty when the SDK gives no result.
            return string.Empty;
        }
    }

    public static string NetWorkState
    {
        get 
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                return "3G/2G";
            }
            else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                return "WIFI";
            }
            // Empty when the network is unreachable.
            return string.Empty;           
        }
    }

    public static int ScreenWidth
    {
        get
        {
            return Screen.width;
        }
    }

    public static int ScreenHeight
    {
        get
        {
            return Screen.height;
        }
    }

}
