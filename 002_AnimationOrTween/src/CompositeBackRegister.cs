/*
 * Keeps a static, last-in-first-out stack of scene names shared across the whole program, so a
 * back action can return to the scene opened before. An empty stack is reported as null instead of
 * an exception.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CompositeBackRegister : MonoBehaviour {
    private static Stack<string> register = new Stack<string>();
    
    // 初期化
    void Start () {
    }
    
    // 更新
    void Update () {
        
    }
    
    // 現在開いているシーンを登録
    public static void pushCurrentSceneRegist(string name)
    {
        register.Push(name);
    }
    
    // 前に開いていたシーンを引っ張ってくる
    public static string popSceneRegist()
    {
        // Stack.Pop throws InvalidOperationException on an empty stack, and the catch turns that
        // into a null return. Callers must handle null as "nothing to go back to".
        try
        {
            string ret = register.Pop();
            return ret;
        }
        catch
        {
            return null;
        }
    }
    
    // クリアする
    public static void clear()
    {
        register.Clear();
    }
}
