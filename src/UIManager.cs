/*
 * Turns the scene's EventSystem on or off every frame, so UI input is accepted only when nothing
 * is blocking it. A forced-apply count overrides everything. Otherwise input is off while a forced
 * block, a screen transition, a multi-tap or a network load is in progress. Both counts are static
 * and change through paired calls, so nested callers each add and remove their own hold.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using VELBEVEX;
using VELBEVEX.Network;
using VELBEVEX.AssetBundle;
using UniRx;
using UniRx.Triggers;

namespace Marine
{
  public class UIManager : SingletonMonoBehaviour<UIManager>
  {
    private EventSystem eventSystem;
    /// <summary>
    /// Counts rather than flags let overlapping holds nest: two ForceBlock(true) calls and one
    /// ForceBlock(false) leave 1, so input stays blocked. A surplus false call drives the count
    /// negative, and the property reads that as no block.
    /// </summary>
    private static int blockCount = 0;
    private static int applyCount = 0;

    /// <summary>
    /// EventSystem操作できる状態
    /// </summary>
    public static bool IsApply { get { return null != Instance.eventSystem ? Instance.eventSystem.enabled : false; } }

    /// <summary>
    /// EventSystem操作できない状態（強制）
    /// </summary>
    public static bool IsForceBlock { get { return 0 < blockCount; } }

    /// <summary>
    /// EventSystem操作できる状態（強制）
    /// </summary>
    public static bool IsForceApply { get { return 0 < applyCount; } }

    void Start()
    {
      this.UpdateAsObservable().Subscribe((_) =>
      {
        // The lookup is retried every frame until an EventSystem exists in the scene.
        if (null == eventSystem)
        {
          eventSystem = FindObjectOfType<EventSystem>();
        }

        LHDebug.LogKey("EventSystem", null != eventSystem);
        if (null != eventSystem)
        {
          // Example: with applyCount 1, input is enabled even during a transition. With applyCount
          // 0 and blockCount 1, it is disabled even when nothing else is busy.
          eventSystem.enabled = IsForceApply || (!IsForceBlock && !TransitionManager.IsTransition && !InputManager.IsMultiTap && !NetworkManager.IsLoading);
        }

        if (Debug.isDebugBuild)
        {
          LHDebug.LogKey("TransitionManager", TransitionManager.IsTransition);
          LHDebug.LogKey("AssetLoader", AssetLoader.IsLoading);
          LHDebug.LogKey("NetworkConnection", NetworkManager.IsLoading);
          LHDebug.LogKey("IsMultiTap", InputManager.IsMultiTap);
          LHDebug.LogKey("BlockCount", blockCount);
          LHDebug.LogKey("ApplyCount", applyCount);
        }
      });
    }

    /// <summary>
    /// インプットを強制ブロック
    /// </summary>
    /// <param name="isBlock">true / false</param>
    public static void ForceBlock(bool isBlock)
    {
      if (isBlock)
      {
        blockCount++;
      }
      else
      {
        blockCount--;
      }
    }

    /// <summary>
    /// インプットを強制許可
    /// </summary>
    /// <param name="isApply">true / false</param>
    public static void ForceApply(bool isApply)
    {
      if (isApply)
      {
        applyCount++;
      }
      else
      {
        applyCount--;
      }
    }
  }
}
