/*
 * Schedules one local notification from JSON data after the scene loads. It returns early when the
 * player has turned notifications off. It cancels any pending notification with the same id and
 * schedules a new one only when all fields are set. The ids are kept in a static list so
 * destroyAsigned can cancel them all later.
 */
using UnityEngine;
using Jalsato;
using System.Collections.Generic;

[System.Serializable()]
public class JSONlnc : JSONbase
{
    public int id;        //ローカル通知
    public string ttl;    //タイトル
    public string bar;    //通知バーに表示されるテキスト
    public string msg;    //ダイアログメッセージ
    public int inv;       //通知するまでの時間。

    /// <summary>
    /// Shared by all instances; it records every id passed to Set so destroyAsigned can cancel
    /// them.
    /// </summary>
    private static List<int>    _asignedList = new List<int>();

    /*継承関数内容*/
    //リソース読み込み直後の処理を行う関数
    public override void onPostLoadScene()
    {
        //◆通知無効時はなにもしない
        if(SystemGlobalData.instance.option != null)
        {
            // If the option data is absent, notifications go ahead.
            if(SystemGlobalData.instance.option._data._notify == false)
            {
                return;
            }
        }
        
        //◆キャンセル試して抜ける件
        LocalNotification.Cancel(id);
        
        //◆通知情報が無ければ終了
        if(inv == 0 ||
            string.IsNullOrEmpty(ttl) == true || 
            string.IsNullOrEmpty(bar) == true || 
            string.IsNullOrEmpty(msg) == true)
        {
            // The cancel above has already run, so an id with missing fields ends up cancelled
            // rather than left pending.
            return;
        }
        
        //◆設定に追加
        if(_asignedList.Contains(id) == false)
        {
            // The Contains check keeps each id only once.
            _asignedList.Add(id);
        }
        
        System.Collections.Hashtable hash = new System.Collections.Hashtable();
        hash.Add("notifyId", id);			// ローカル通知のidを指定
        hash.Add("title", ttl);	            // タイトルを指定
        hash.Add("barTitle", bar);			// 通知バーに表示するテキストを指定
        hash.Add("interval", inv);			// 通知する時間を指定（インターバル・分単位）
        hash.Add("message", msg);           // メッセージを入力
        hash.Add("callbackParam", "notify");	// ダイアログで「始める」をタップしたらRestartアプリの呼出、引数callbackParamにnotifyを指定
        // The callback does nothing.
        LocalNotification.Set(hash, callback);
    }
    /*継承関数内容*/
    
    /*ローカル通知*/
    public static void destroyAsigned()
    {
        //◆キャンセル
        foreach(int id in _asignedList)
        {
            LocalNotification.Cancel(id);
        }
        // Cleared after cancelling, so a later call cancels only ids scheduled since.
        _asignedList.Clear();
    }
    static private void callback(string arg)
    {

    }
}
