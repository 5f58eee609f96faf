/*
 * Gives lazy, process-wide access to one T. The first read of Instance creates it with Activator,
 * and every later read returns that same object.
 */
using System;
using UnityEngine;

/// <summary>
/// [ 使い方 ]
/// ...Instance~ のように外部からアクセスしてください。
/// 初めての呼び出し時にInstanceを作成する方式のため明示的にInstanceを呼んで安全に初期化を行うといいでしょう。
/// </summary>
public class SingletonClass<T> where T : new() {
    private static T instance;

    public static T Instance {
        get {
            if (instance == null) {
                instance = Activator.CreateInstance<T>();

                if (instance == null) {
                    Debug.LogError(typeof(T) + "is nothing");
                }
            }

            return instance;
        }
    }
}
