/*
 * Asset holding tip data as serializable arrays: tables that pair a user action name with key
 * names, and messages that pair a key with its text.
 */
using UnityEngine;
using System;

public class GeneralTipsMessage : ScriptableObject
{
	// 入れ子にするとシリアライズ出来なかった。。。
    [Serializable]
    public class Table
    {
        public string _actionName;    // ユーザアクション名
		public string[] _keyName;
    }
    [Serializable]
    public class Message
    {
        public string _key;          // _actionNameと結合してkey
        public string _message;      // 対応するメッセージ
    }

    public Table[] _table;
    public Message[] _message;
}
