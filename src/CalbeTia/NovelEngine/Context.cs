/*
 * Holds the per-playback state of one novel script: the parsed rows, the label index built from
 * them, the current line, the command history, the active presentation state and the name plate
 * text. Read tracking goes through the optional save slot data; without it, every line counts as
 * read.
 */
using System.Collections.Generic;
using CalbeTia.NovelEngine.Data;
using CalbeTia.NovelEngine.Command;

namespace CalbeTia.NovelEngine
{
  /// <summary>
  /// ノベルのコンテキスト情報
  /// </summary>
  public class Context
  {
    /// <summary>
    /// ラベルとの辞書
    /// </summary>
    public Dictionary<string, int> labelList;
    /// <summary>
    /// 読み込んだスクリプトデータ
    /// </summary>
    public List<string[]> scriptData;
    /// <summary>
    /// 読み込んだ行数
    /// </summary>
    public int totalLine;
    /// <summary>
    /// 現在実行中の行
    /// </summary>
    public int currentLine;
    /// <summary>
    /// コマンド履歴
    /// </summary>
    public CommandHistory history;
    /// <summary>
    /// 現在の演出情報
    /// </summary>
    public CurrentData current;
    /// <summary>
    /// キャラクター数が増減する行
    /// </summary>
    public List<int> messageList = new List<int>();
    /// <summary>
    /// 自動セーブフラグ
    /// </summary>
    public bool autoSaveFlg = true;

    public int charId;
    public int storyId;
    public int scenarioId;
    public int uppedFriendly;
    public string namePlate;
    public string nextNamePlate;

    public CalbeTia.NovelEngine.Data.CharacterSlotData userData;

    /// <summary>
    /// data must not be null. totalLine is taken once here, so later changes to scriptData are not
    /// reflected in it or in isComplete.
    /// </summary>
    public Context( int charId, int storyId, int scenarioId, List<string[]> data, CalbeTia.NovelEngine.Data.CharacterSlotData userData = null ){
      this.charId = charId;
      this.storyId = storyId;
      this.scenarioId = scenarioId;
      this.scriptData = data;
      this.userData = userData;
      this.currentLine = 0;
      this.totalLine = data.Count;
      this.labelList = Label.Collect( data );
      this.history = new CommandHistory();
      this.current = new CurrentData();
      this.namePlate = string.Empty;
      this.nextNamePlate = string.Empty;
    }

    public bool isComplete
    {
      get{
        // The script is complete once currentLine reaches or passes totalLine, so an empty script
        // is complete immediately.
        return (currentLine < totalLine)? false: true;
      }
    }

    public bool IsReadLine( int line ){
      return (userData == null)? true: userData.Story(storyId).Scenario( scenarioId ).IsReadLine( line );
    }

    public void AddReadLine( int line ){
      if( userData != null ){
        userData.Story(storyId).Scenario(scenarioId).AddReadLine( line );
      }
    }

    /// <summary>
    /// Story and Scenario require userData, unlike the read-line helpers, which accept null.
    /// </summary>
    public StoryData Story
    {
      get{
        return userData.Story(storyId);
      }
    }

    public ScenarioData Scenario
    {
      get{
        return userData.Story( storyId ).Scenario(scenarioId);
      }
    }
  }
}
