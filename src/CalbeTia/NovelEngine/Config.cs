/*
 * Holds shared novel settings: a static user name, plus BGM and SE volumes kept on the singleton
 * instance behind static properties.
 */
using UnityEngine;
using CalbeTia.Object;

namespace CalbeTia.NovelEngine
{
  /// <summary>
  /// ノベルの共通設定
  /// </summary>
  public class Config : SingletonObject<Config>
  {
    /// <summary>
    /// ユーザ名
    /// </summary>
    public static string userName;

    SystemLanguage[] supportLanguages = new SystemLanguage[]{
      SystemLanguage.English,
      SystemLanguage.Japanese,
      SystemLanguage.Korean,
    };

    protected float _bgmVolume;
    /// <summary>
    /// BGM音量
    /// </summary>
    public static float bgmVolume
    {
      get
      {
        return Instance._bgmVolume;
      }
      set
      {
        // Volumes are clamped to 0..1. Assigning 1.5 stores 1, and assigning -0.2 stores 0.
        Instance._bgmVolume = Mathf.Clamp( value, 0f, 1f );
      }
    }

    protected float _seVolume;
    /// <summary>
    /// SE音量
    /// </summary>
    public static float seVolume
    {
      get
      {
        return Instance._seVolume;
      }
      set
      {
        Instance._seVolume = Mathf.Clamp( value, 0f, 1f );
      }
    }

    private int textSpeed;

    private SystemLanguage mainLanguage;
    private SystemLanguage subLanguage;
    private SystemLanguage currentLanguage;

    public Config()
    {
      // Both volumes start at full level, set through the clamping setters.
      bgmVolume = 1f;
      seVolume = 1f;
    }

  }
}
