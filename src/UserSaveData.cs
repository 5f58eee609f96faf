/*
 * Holds the user's saved settings: push-notification flags, sound volume steps, the accepted
 * policy version, a device performance spec and tutorial ship ids. SetDefaultSetting sizes the
 * flag and volume arrays from their enums and fills them with defaults. The indexed getters and
 * SetSoundVolume use enum values as array positions, so they need those arrays to be allocated and
 * sized to match.
 */
using UnityEngine;
using VELBEVEX;

namespace Marine
{
  public class UserSaveData : JsonSaveData<UserSaveData>
  {
    private const bool DefaultPush = true;
    private const int DefaultVoiceVolume = 4;
    private const int DefaultSeVolume = 4;
    private const int DefaultBgmVolume = 3;
    /// <summary>
    /// Serves both as the clamp ceiling for stored steps and as the divisor that turns a step into
    /// a 0 to 1 volume.
    /// </summary>
    private const int MaxVolume = 5;

    /// <summary>
    /// Values double as positions in the saved volume array, so reordering members would change
    /// which saved entry each type reads.
    /// </summary>
    public enum SoundVolumeType : int
    {
      Bgm = 0,
      Se,
      Voice,
    }

    private enum PushSettingType : int
    {
      Fuel = 0,
      Completed,
      Event,
    }

    [SerializeField]
    private bool[] pushSettings;

    [SerializeField]
    private int[] soundVolumes;

    /// <summary>
    /// Holds -1 until a version is assigned.
    /// </summary>
    [SerializeField]
    private int userPolicyVersion = -1;

    /// <summary>本体から参照できる各種通知設定</summary>
    public bool[] PushSettings
    {
      get
      {
        return pushSettings;
      }
    }

    /// <summary>
    /// 本体から参照できるサウンドのボリュームデータ
    /// </summary>
    public int[] SoundVolumes
    {
      get
      {
        return soundVolumes;
      }
    }
    //本体で参照しない場合もあるデータ

    [SerializeField]
    private VELBEVEX.Spec spec;

    /// <summary>
    /// PC性能スペック
    /// </summary>
    public VELBEVEX.Spec Spec
    {
      get
      {
        return this.spec;
      }
      set
      {
        this.spec = value;
      }
    }

    /// <summary>燃料プッシュ通知</summary>
    public bool FuelPush
    {
      get
      {
        return pushSettings[(int)PushSettingType.Fuel];
      }
    }

    /// <summary>建造・艦隊帰港プッシュ通知</summary>
    public bool CompletedPush
    {
      get
      {
        return pushSettings[(int)PushSettingType.Completed];
      }
    }

    /// <summary>イベント開催時刻プッシュ通知</summary>
    public bool EventPush
    {
      get
      {
        return pushSettings[(int)PushSettingType.Event];
      }
    }

    /// <summary>BGM音量</summary>
    public float BgmVolume
    {
      get
      {
        // The float cast avoids integer division: a BGM step of 3 gives 0.6 rather than 0.
        return (float)soundVolumes[(int)SoundVolumeType.Bgm] / MaxVolume;
      }
    }

    /// <summary>SE音量</summary>
    public float SeVolume
    {
      get
      {
        return (float)soundVolumes[(int)SoundVolumeType.Se] / MaxVolume;
      }
    }

    /// <summary>ボイス音量</summary>
    public float VoiceVolume
    {
      get
      {
        return (float)soundVolumes[(int)SoundVolumeType.Voice] / MaxVolume;
      }
    }

    public int UserPolicyVersion
    {
      get { return userPolicyVersion; }
      set { userPolicyVersion = value; }
    }

    [SerializeField]
    private int[] tutorialShipIds;
    public int[] TutorialShipIds
    {
      get { return tutorialShipIds; }
      set { tutorialShipIds = value; }
    }

    public void SetDefaultSetting()
    {
      // The array gets one slot per PushSettingType member, three in all, and every slot is set to
      // true.
      pushSettings = new bool[System.Enum.GetValues(typeof(PushSettingType)).Length];
      for (int i = 0; i < pushSettings.Length; i++)
      {
        pushSettings[i] = DefaultPush;
      }

      soundVolumes = new int[System.Enum.GetValues(typeof(SoundVolumeType)).Length];
      SetSoundVolume((int)SoundVolumeType.Se, DefaultSeVolume);
      SetSoundVolume((int)SoundVolumeType.Voice, DefaultVoiceVolume);
      SetSoundVolume((int)SoundVolumeType.Bgm, DefaultBgmVolume);

      // The spec is measured afresh here rather than kept from earlier data.
      spec = PerformanceChecker.GetSpec();
    }

    /// <summary>
    /// 各サウンドのボリュームデータを設定する
    /// </summary>
    /// <param name="type">SoundVolumeTypeをint型で送る</param>
    /// <param name="value"></param>
    /// <returns></returns>
    public int SetSoundVolume(int type, int value)
    {
      // Out-of-range steps are clamped, e.g. 7 becomes 5 and -2 becomes 0. An index outside the
      // array throws. The clamped value is returned so callers can see what was stored.
      soundVolumes[type] = Mathf.Clamp(value, 0, MaxVolume);

      return soundVolumes[type];
    }
  }
}
