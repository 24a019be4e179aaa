/*
 * Keeps the player's ID, nickname, country and icon ID in static fields so other screens can read
 * them after login. The login panel fills these fields when the server's player info event
 * arrives.
 */
using SanGuo.Common;
//玩家昵称

/// <summary>
/// 玩家的昵称，玩家ID号信息
/// </summary>
public class SanGuoNick
{

    private static long mUserID = -1;
    private static string mNickname = string.Empty;
    private static int mCountryID = -1;
    private static int mPlayerIconID = -1;
    private static string mPlayerIconName = string.Empty;

    //玩家自动生成的ID
    public static long UserID
    {
        get { return SanGuoNick.mUserID; }
        set { SanGuoNick.mUserID = value; }
    }
    //玩家的昵称
    public static string Nickname
    {
        get
        {
            // A null or empty stored name reads back as "player1", so callers never receive an
            // empty nickname.
            if (string.IsNullOrEmpty(mNickname))
            {
                return "player1";
            }
            else
            {
                return mNickname;
            }

        }
        set { SanGuoNick.mNickname = value; }
    }
    //玩家的国籍设定

    public static int CountryID
    {
        get { return SanGuoNick.mCountryID; }
        set { SanGuoNick.mCountryID = value; }
    }

    public static int PlayerIconID
    {
        get { return SanGuoNick.mPlayerIconID; }
        set {
            SanGuoNick.mPlayerIconID = value;
            // Values 1 to 5 are remapped to fixed icon table IDs; for example, setting 2 stores
            // 1000004 and setting 5 stores 1000003. Any other value, including -1, is stored
            // unchanged. This means reading the property back can return a different number from
            // the one that was set.
            switch (SanGuoNick.mPlayerIconID)
            {
                case 1:
                    SanGuoNick.mPlayerIconID = 1000001;
                    break;
                case 2:
                    SanGuoNick.mPlayerIconID = 1000004;
                    break;
                case 3:
                    SanGuoNick.mPlayerIconID = 1000002;
                    break;
                case 4:
                    SanGuoNick.mPlayerIconID = 1000005;
                    break;
                case 5:
                    SanGuoNick.mPlayerIconID = 1000003;
                    break;
            }
        }
    }
}
