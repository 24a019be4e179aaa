/*
 * Static helpers: null-tolerant activation of GameObjects, a null test that uses Unity's Object
 * equality so destroyed objects also count as null, and a text logger. The logger creates its file
 * with a timestamp header on first use and appends one line per call.
 */
using UnityEngine;
using System;
using System.IO;

public class CommonToolScript
{
    public static void SetGameObjectActive(GameObject g, bool b)
    {
        if (null != g && g.activeSelf != b)
        {
            g.SetActive(b);
        }
    }
    public static bool GObjIsNull(UnityEngine.Object g)
    {
        if (null != g)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    static private void CheckLog(string Log, string szFile = "")
    {
        // Any I/O failure is swallowed, so logging never throws to the caller.
        try
        {
            // An empty name logs to Log.txt under the table manager's file path; any other name is
            // placed under d:/.
            string LogFilePath = szFile == string.Empty ? CTableManage.GetTableMng().GetFilePath() + "Log.txt" : "d:/" + szFile;
            if (File.Exists(LogFilePath))
            {
                WriteLog(Log, LogFilePath);
            }
            else
            {
                CreateLog(LogFilePath);
                WriteLog(Log, LogFilePath);
            }
        }
        catch
        {
        }
    }

    static private void CreateLog(string LogFile)
    {
        StreamWriter sw = File.CreateText(LogFile);
        sw.WriteLine("Log created at: " + DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"));
        sw.Close();
    }

    static private void WriteLog(string Log, string LogFile)
    {
        using (StreamWriter sw = File.AppendText(LogFile))
        {
            sw.WriteLine(Log);
            sw.Close();
        }
    }

    public static void WriteLocalFile(string strContent, string szFileName = "")
    {
        CheckLog(strContent, szFileName);
    }
}
