/*
 * Loads broadcast-board messages from an XML file in the app's persistent data folder into a table
 * keyed by message id, held by a shared manager obtained through GetIns. LoadBoardTabel clears the
 * table, reads each child of the root element as one item whose ID, Type, Times and Message
 * children fill a Board.MessageItem, and stores it under its id. Board.MessageItem and
 * NewBoard.MessageItem are the same record of id, type, text and repeat count, ordered by type
 * alone.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using Board;
using UnityEngine;

public class OSanGuoBoardManager
{
    static OSanGuoBoardManager instance;
    /// <summary>
    /// Creates the shared manager on the first call and returns that same object on later calls.
    /// </summary>
    static public OSanGuoBoardManager GetIns()
    {
        if (instance == null)
        {
            instance = new OSanGuoBoardManager();
        }
        return instance;
    }

    /// <summary>
    /// Maps an int id to its Board.MessageItem; filled by LoadBoardTabel and read by OSanGuoBoard.
    /// </summary>
    public Hashtable allLocalBoards = new Hashtable();

    public void LoadBoardTabel(String strFileName)
    {
        // The table is emptied before the file check, so a missing file leaves it empty rather
        // than holding the previous load.
        GetIns().allLocalBoards.Clear();

        XmlDocument doc = new XmlDocument();
        // With no resolver, DTDs or external entities referenced by the file are not fetched while
        // loading.
        doc.XmlResolver = null;
        // The path read is fixed to SanGuoBoard.xml under the persistent data folder, the same
        // file OSanGuoBoard.PushMessage writes.
        String filename = Application.persistentDataPath + "/SanGuoBoard.xml";
        if (!File.Exists(filename))
        {
            return;
        }
        // A malformed file makes Load throw; the exception is not caught here.
        doc.Load(filename);
        XmlNode xmlRootNode = doc.DocumentElement;
        if (xmlRootNode == null) return;
        XmlNode xmlNode;
        xmlNode = xmlRootNode.FirstChild;
        allLocalBoards = new Hashtable();
        while (xmlNode != null)
        {
            XmlNode InfoRootNode = xmlNode.FirstChild;
            // Fields absent from the XML keep their defaults: id 0, type 0, times 1 and an empty
            // message.
            Board.MessageItem info = new Board.MessageItem();
            while (InfoRootNode != null)
            {
                switch (InfoRootNode.Name)
                {
                    // Convert throws on text that isn't a number in range, for example "abc", or
                    // 300 for Type, which ends the whole load.
                    case "ID": info.id = Convert.ToInt32(InfoRootNode.InnerText); break;
                    case "Type": info.type = Convert.ToByte(InfoRootNode.InnerText); break;
                    case "Times": info.times = Convert.ToInt32(InfoRootNode.InnerText); break;
                    case "Message": info.message = InfoRootNode.InnerText; break;
                }
                InfoRootNode = InfoRootNode.NextSibling;
            }
            // When two items share an id, the first one read is kept and later ones are dropped.
            if (!allLocalBoards.Contains(info.id))
            {
                allLocalBoards.Add(info.id, info);
            }
            xmlNode = xmlNode.NextSibling;
        }
    }
}

namespace Board
{
    /// <summary>
    /// Broadcast message record holding an id, a type used for ordering, the display text and how
    /// many times it is shown (default 1). CompareTo orders by type only and throws
    /// ArgumentException for null or for any object that isn't a MessageItem.
    /// </summary>
    class MessageItem : IComparable
    {
        public int id;
        public byte type;
        public string message = string.Empty;
        public int times = 1;

        #region IComparable 成员

        public int CompareTo(object obj)
        {
            if (obj is MessageItem)
            {
                MessageItem item = obj as MessageItem;
                return type.CompareTo(item.type);
            }
            else
            {
                throw new System.ArgumentException("obj is not MessageItem");
            }
        }

        #endregion
    }
}

namespace NewBoard
{
    /// <summary>
    /// Same fields and type-only ordering as Board.MessageItem, kept as a separate type in its own
    /// namespace.
    /// </summary>
    class MessageItem : IComparable
    {
        public int id;
        public byte type;
        public string message = string.Empty;
        public int times = 1;

        #region IComparable 成员

        public int CompareTo(object obj)
        {
            if (obj is MessageItem)
            {
                MessageItem item = obj as MessageItem;
                return type.CompareTo(item.type);
            }
            else
            {
                throw new System.ArgumentException("obj is not MessageItem");
            }
        }

        #endregion
    }
}
