/*
 * Holds a GM command as a name plus fixed-size parameter arrays. The arrays are filled through the
 * setters and written by ToDictionary into slots 0, 1 and 2. Unlike the other messages, it does
 * not derive from BaseMsg and sends no secretKey.
 */
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// GM console command: int slot 0 holds the command (GMEnum order), the other slots its
    /// arguments; string slots carry text arguments.
    /// </summary>
    public class GmCommandInfo
    {
        public static byte Code = (byte)OperationCode.GMCommand;

        public string userName = string.Empty;
        /// <summary>
        /// By default there are five int slots and two string slots. The setters index these arrays
        /// directly, so an int index of 5 or more, or a string index of 2 or more, throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int[] intParams = new int[5];
        public string[] strParams = new string[] { string.Empty, string.Empty };

        public GmCommandInfo()
        {
        }

        /// <summary>
        /// An array read from the dictionary replaces the default one, so its length, not five or
        /// two, limits later setter calls.
        /// </summary>
        public GmCommandInfo(IDictionary<byte, object> dict)
        {
            if (dict.ContainsKey(0))
                userName = (string)dict[0];
            if (dict.ContainsKey(1))
                intParams = (int[])dict[1];
            if (dict.ContainsKey(2))
                strParams = (string[])dict[2];
        }

        public void SetUserName(string strUserName)
        {
            userName = strUserName;
        }

        public void SetIntParam(int index, int value)
        {
            intParams[index] = value;
        }

        public void SetStingParam(int index, string value)
        {
            strParams[index] = value;
        }

        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
            dict[0] = userName;
            dict[1] = intParams;
            dict[2] = strParams;
        }
    }
}
