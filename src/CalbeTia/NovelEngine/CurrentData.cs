/*
 * Snapshot of the presentation currently shown: BGM, SE, weather effects and UI visibility.
 */
using System.Collections.Generic;

namespace CalbeTia.NovelEngine
{
  /// <summary>
  /// 現在出ている演出情報
  /// </summary>
  public class CurrentData
  {
    public string bgmId;
    public SoundID bgmId2;
    public List<string> seId;
    public bool effectFire;
    public string [] effectRain;
    public bool effectSnow;
    public bool showUI;

    public CurrentData()
    {
      Reset();
    }

    public void Reset()
    {
      bgmId = string.Empty;
      // Reset allocates fresh collections instead of clearing them, so a reference taken earlier
      // keeps its old contents.
      seId = new List<string>();
      effectFire = false;
      effectRain = new string [] {};
      effectSnow = false;
      showUI = true;
    }
  }
}
