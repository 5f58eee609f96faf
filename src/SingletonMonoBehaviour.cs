/*
 * Keeps one registered component of type T in a static field. The first T to wake claims it,
 * CreateInstance builds one on a new scene-persistent GameObject when none exists, and destroying
 * the registered one empties the field.
 */
using UnityEngine;

/// <summary>
/// [ 使い方 ]
/// class TestClass : SingletonMonoBehaviour<TestClass>
/// TestClass.Instance~ のように外部からアクセスしてください。
/// 初めての呼び出し時にインスタンスを作成する方式のため、ゲーム側から明示的にCreateInstance()を呼んで安全に初期化を行うといいでしょう。
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
    private static T instance;

    public static T Instance {
        get {
            return instance;
        }
    }

    protected virtual void Awake() {
        if (instance == null && instance != this) {
            instance = this as T;
        }
    }

    // インスタンスを作成する
    public static void CreateInstance() {
        if (instance == null) {
            var go = new GameObject(typeof(T).ToString());
            // AddComponent runs Awake, which already registers the new component, so this
            // assignment stores the same object.
            instance = go.AddComponent<T>();
            DontDestroyOnLoad(instance);
        }
    }

    protected virtual void OnDestroy() {
        // Only the registered component clears the field, so destroying a second copy leaves
        // Instance pointing at the first.
        if (instance == this) {
            instance = null;
        }
    }
}
