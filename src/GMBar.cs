/*
 * Sends GM commands typed into a panel to the server. Clicking the send button hides the panel,
 * lower-cases the label text, trims trailing '|' characters and splits the text on single spaces;
 * the first word picks the command. Each command checks its arguments and writes them into a
 * GmCommandInfo, with integer slot 0 holding the numeric command code and later slots holding the
 * arguments. An empty user name, an unknown word or missing arguments end the handler without
 * sending. Otherwise the slots become a dictionary sent as one request under GmCommandInfo.Code.
 */
using UnityEngine;
using CardGame.Enums;
using System.Collections.Generic;


public class GMBar : MonoBehaviour 
{
	public UILabel GMLabel;				//GM编辑框

	public GameObject btnSend;			//发送命令按钮

	// Use this for initialization
	void Start () 
	{
        // Routes send-button clicks to OnSendCommand.
        UIEventListener.Get(btnSend).onClick = this.OnSendCommand;
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// 标准化输入
    /// </summary>
    /// <param name="strInput">原始输入</param>
    /// <returns>标准化输出</returns>
    public string FormatInput(string strInput)
    {
        // Example: "Money 500||" becomes "money 500"; only trailing '|' characters are removed,
        // and spaces are kept for the later split.
        string strReturn = strInput.ToLower();

        strReturn = strReturn.TrimEnd('|');

        return strReturn;
    }

    /// <summary>
    /// 发送命令按钮单击回调函数
    /// <param name="sender">触发该函数的游戏对象</param>
    /// </summary>
    private void OnSendCommand(GameObject sender)
    {
        // 关闭gmbar面板
        this.gameObject.SetActive(false);

        // 获取命令内容
        UIDebug.Log("标准化前GM命令=" + GMLabel.text, UIDebugLogType.Debug);
        
        // 输入命令标准化
        string strInput = FormatInput(GMLabel.text);
       
        UIDebug.Log("标准化后GM命令=" + strInput, UIDebugLogType.Debug);


        string[] strValues;
        // Splits on single spaces, so repeated or leading spaces give empty tokens. An empty or
        // non-numeric token in a numeric slot makes Convert.ToInt32 throw before anything is sent.
        strValues = strInput.Split(' ');

        // 获取用户名
        string strUserName = SanGuoLogin.UserName;
        // Without a logged-in user name, nothing is sent, and the panel stays hidden.
        if(strUserName == null || strUserName.Length <=0)
        {
            return;
        }

        // Filled per command below, then turned into request parameters by ToDictionary.
        GmCommandInfo cmdInfo = new GmCommandInfo();
       
        // 设置用户名
        cmdInfo.SetUserName(SanGuoLogin.UserName);

        // cmd
        switch(strValues[0])
        {
            // card <id> [a] [b] [c] sends code 0 with the id in slot 1, which must be at least 1,
            // and up to three extra numbers in slots 2 to 4, each defaulting to 0. Example: "card
            // 101 5" sets slots 0 to 4 to 0, 101, 5, 0, 0.
            case "card":
            {
                if (strValues.Length < 2)
                {
                    return;
                }

                int iCardId = System.Convert.ToInt32(strValues[1]);

                if (iCardId < 1)
                {
                    return;
                }

                cmdInfo.SetIntParam(0, 0);

                cmdInfo.SetIntParam(1, iCardId);

                if(strValues.Length > 2)
                {
                    iCardId = System.Convert.ToInt32(strValues[2]);
                    cmdInfo.SetIntParam(2, iCardId);
                }
                else
                {
                    cmdInfo.SetIntParam(2, 0);
                }

                if (strValues.Length > 3)
                {
                    iCardId = System.Convert.ToInt32(strValues[3]);
                    cmdInfo.SetIntParam(3, iCardId);
                }
                else
                {
                    cmdInfo.SetIntParam(3, 0);
                }

                if (strValues.Length > 4)
                {
                    iCardId = System.Convert.ToInt32(strValues[4]);
                    cmdInfo.SetIntParam(4, iCardId);
                }
                else
                {
                    cmdInfo.SetIntParam(4, 0);
                }

                break;
            }
            case "pos": // 输入位置卡牌
            {
                if (strValues.Length < 3)
                {
                    return;
                }

                int iSeat = System.Convert.ToInt32(strValues[1]);
                int iCardId = System.Convert.ToInt32(strValues[2]);
                
                // Seats run from 1 to 6; a seat outside that range or a card id below 1 drops the
                // command.
                if (iSeat < 1 || iSeat > 6 || iCardId < 1)
                {
                    return;
                }

                cmdInfo.SetIntParam(0, 1);
                cmdInfo.SetIntParam(1, iSeat);
                cmdInfo.SetIntParam(2, iCardId);
                break;
            }
            case "sk": // 输入位置卡牌主动技能等级
            {
                if (strValues.Length < 3)
                {
                    return;
                }

                int iSeat = System.Convert.ToInt32(strValues[1]);
                int iLevel = System.Convert.ToInt32(strValues[2]);

                // Same seat range as pos, and the skill level must be at least 1.
                if (iSeat < 1 || iSeat > 6 || iLevel < 1)
                {
                    return;
                }

                cmdInfo.SetIntParam(0, 2);
                cmdInfo.SetIntParam(1, iSeat);
                cmdInfo.SetIntParam(2, iLevel);
                break;
            }
            // Code 3 with the name in string slot 0. Because the input was lower-cased, the name
            // arrives in lower case.
            case "ft":
            {
                if (strValues.Length < 2)
                {
                    return;
                }

                string strFtName = strValues[1];
                // An empty token here comes from two spaces in a row.
                if (strFtName.Length <= 0)
                {
                    return;
                }

                cmdInfo.SetIntParam(0, 3);
                cmdInfo.SetStingParam(0, strFtName);
                break;
            }
            case "money": // 添加金币
            {
                if (strValues.Length < 2)
                {
                    return;
                }

                int num = System.Convert.ToInt32(strValues[1]);
                // Only zero is rejected, so negative amounts are passed through.
                if (num == 0)
                {
                    return;
                }

                cmdInfo.SetIntParam(0, 4);
                cmdInfo.SetIntParam(1, num);
                break;
            }
            case "exp": // 添加经验
            {
                if (strValues.Length < 2)
                {
                    return;
                }

                int exp = System.Convert.ToInt32(strValues[1]);
                // As with money, any nonzero value, negative included, is sent, here with code 9.
                if (exp == 0)
                {
                    return;
                }

                cmdInfo.SetIntParam(0, 9);
                cmdInfo.SetIntParam(1, exp);
                break;
            }
            case "daytime":
            {
                if (strValues.Length < 2)
                {
                    return;
                }

                int time = System.Convert.ToInt32(strValues[1]);
                // Any nonzero number is sent with code 5.
                if (time == 0)
                {
                    return;
                }

                cmdInfo.SetIntParam(0, 5);
                cmdInfo.SetIntParam(1, time);
                break;
            }
            case "item":
            {
                int itemTypeId = 0;
                int num = 0;
                // "item <type>" gives count 1, and "item <type> <count>" uses the given count. Any
                // other number of tokens leaves the type at 0 and drops the command. Example:
                // "item 5 3" sends 6, 5, 3.
                if (strValues.Length == 2)
                {
                    itemTypeId = System.Convert.ToInt32(strValues[1]);
                    num = 1;
                }
                else if (strValues.Length == 3)
                {
                    itemTypeId = System.Convert.ToInt32(strValues[1]);
                    num = System.Convert.ToInt32(strValues[2]);
                }
                if (itemTypeId == 0)
                {
                    return;
                }

                cmdInfo.SetIntParam(0, 6);
                cmdInfo.SetIntParam(1, itemTypeId);
                cmdInfo.SetIntParam(2, num);
                break;
            }
            case "task":
            {
                int taskId = 0;
                // Tokens after the id are ignored; a missing id stays 0 and drops the command.
                if (strValues.Length >= 2)
                {
                    taskId = System.Convert.ToInt32(strValues[1]);
                }

                if (taskId == 0)
                {
                    return;
                }
                
                cmdInfo.SetIntParam(0, 7);
                cmdInfo.SetIntParam(1, taskId);
                break;
            }
            // jg, mail, soul and fpt follow the same pattern as task and differ only in their
            // codes: 10, 13, 15 and 11.
            case "jg":
            {
                int time = 0;
                if (strValues.Length >= 2)
                {
                    time = System.Convert.ToInt32(strValues[1]);
                }

                if (time == 0)
                {
                    return;
                }

                cmdInfo.SetIntParam(0, 10);
                cmdInfo.SetIntParam(1, time);
                break;
            }
            case "mail":
            {
                int time = 0;
                if (strValues.Length >= 2)
                {
                    time = System.Convert.ToInt32(strValues[1]);
                }

                if (time == 0)
                {
                    return;
                }

                cmdInfo.SetIntParam(0, 13);
                cmdInfo.SetIntParam(1, time);
                break;
            }
            case "soul":
            {
                int time = 0;
                if (strValues.Length >= 2)
                {
                    time = System.Convert.ToInt32(strValues[1]);
                }

                if (time == 0)
                {
                    return;
                }

                cmdInfo.SetIntParam(0, 15);
                cmdInfo.SetIntParam(1, time);
                break;
            }
            case "fpt": // 体力
            {
                int ft = 0;
                if (strValues.Length >= 2)
                {
                    ft = System.Convert.ToInt32(strValues[1]);
                }

                if (ft == 0)
                {
                    return;
                }

                cmdInfo.SetIntParam(0, 11);
                cmdInfo.SetIntParam(1, ft);
                break;
            }
            // Follows the same one-or-two-argument rule as item, with code 12; school below uses
            // code 14 in the same way.
            case "role":
            {
                int id = 0;
                int num = 0;
                if (strValues.Length == 2)
                {
                    id = System.Convert.ToInt32(strValues[1]);
                    num = 1;
                }
                else if (strValues.Length == 3)
                {
                    id = System.Convert.ToInt32(strValues[1]);
                    num = System.Convert.ToInt32(strValues[2]);
                }
                if (id == 0)
                {
                    return;
                }
                cmdInfo.SetIntParam(0, 12);
                cmdInfo.SetIntParam(1, id);
                cmdInfo.SetIntParam(2, num);
                break;
            }
            case "school":
            {
                int id = 0;
                int num = 0;
                if (strValues.Length == 2)
                {
                    id = System.Convert.ToInt32(strValues[1]);
                    num = 1;
                }
                else if (strValues.Length == 3)
                {
                    id = System.Convert.ToInt32(strValues[1]);
                    num = System.Convert.ToInt32(strValues[2]);
                }
                if (id == 0)
                {
                    return;
                }
                cmdInfo.SetIntParam(0, 14);
                cmdInfo.SetIntParam(1, id);
                cmdInfo.SetIntParam(2, num);
                break;
            }
            // Takes no arguments; any extra words are ignored, and only code 16 is sent.
            case "cqy":
            {
                cmdInfo.SetIntParam(0, 16);
                break;
            }
            // Works like task, with code 20.
            case "wxd":
            {
                int id = 0;
                if (strValues.Length >= 2)
                {
                    id = System.Convert.ToInt32(strValues[1]);
                }
                if (id == 0)
                {
                    return;
                }
                cmdInfo.SetIntParam(0, 20);
                cmdInfo.SetIntParam(1, id);
                break;
            }
            case "gold": // 钻石
            {
                if (strValues.Length < 2)
                {
                    return;
                }

                int num = System.Convert.ToInt32(strValues[1]);
                // Code 19 is sent with any nonzero amount.
                if (num == 0)
                {
                    return;
                }

                cmdInfo.SetIntParam(0, 19);
                cmdInfo.SetIntParam(1, num);
                break;
            }
            case "table":
            {
                if (strValues.Length < 2)
                {
                    return;
                }

                string strPath = strValues[1];
                if (strPath.Length <= 0)
                {
                    return;
                }

                // Puts code 19 in integer slot 0 and the path in string slot 1; like all input,
                // the path has been lower-cased.
                cmdInfo.SetIntParam(0, 19);
                cmdInfo.SetStingParam(1, strPath);
                break;
            }
            // An unrecognised command word sends nothing.
            default:
            {
                return;
            }
        }

        // 发送
        Dictionary<byte, object> param = new Dictionary<byte, object>();

        // Converts the filled slots into the byte-keyed dictionary that the client request takes;
        // param is passed by ref so the method can fill or replace it.
        cmdInfo.ToDictionary(ref param);

        // Sent through the active client instance under the GM command's operation code.
        SanGuoClient.GetActiveInst().Request(GmCommandInfo.Code, param);
    }
}
