/*
 * Turns script command names into command components. A static table maps each command name to a
 * fully qualified class name; Create resolves that class by reflection, reuses or adds the
 * matching component on the NovelManager's game object, and initializes it for one script line.
 * Register and Unregister edit the same static table at run time, so their changes apply to every
 * later Create call. Comment lines and unknown names fall back to the "NULL" entry, so that entry
 * must stay registered.
 */
using CalbeTia.Object;
using CalbeTia.NovelEngine.Command;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeTia.NovelEngine
{
  /// <summary>
  /// コマンドファクトリ
  /// </summary>
  public class CommandFactory : MonoBehaviour
  {
    /// <summary>
    /// コマンドとクラス名のペアの辞書
    /// </summary>
    static Dictionary<string, string> commandList = new Dictionary<string, string>() {
        {"テキスト", "CalbeTia.NovelEngine.Command.Text"},
        {"テキスト2", "CalbeTia.NovelEngine.Command.Text2"},
        {"ネームプレート", "CalbeTia.NovelEngine.Command.NamePlate"},
        {"BGM再生", "CalbeTia.NovelEngine.Command.BgmPlay"},
        {"BGM停止", "CalbeTia.NovelEngine.Command.BgmStop"},
        {"SE再生", "CalbeTia.NovelEngine.Command.SEPlay"},
        {"SE停止", "CalbeTia.NovelEngine.Command.SEStop"},
        {"背景表示", "CalbeTia.NovelEngine.Command.BackgroundShow"},
        {"背景非表示", "CalbeTia.NovelEngine.Command.BackgroundHide"},
        {"スチル表示", "CalbeTia.NovelEngine.Command.SteelShow"},
        {"スチル非表示", "CalbeTia.NovelEngine.Command.SteelHide"},
        {"分岐", "CalbeTia.NovelEngine.Command.BranchMenu"},
        {"分岐ジャンプ", "CalbeTia.NovelEngine.Command.BranchJump"},
        {"分岐キャンセル", "CalbeTia.NovelEngine.Command.BranchCancel"},
        {"親密度ジャンプ", "CalbeTia.NovelEngine.Command.FriendlyJump"},
        {"ジャンプ", "CalbeTia.NovelEngine.Command.Jump"},
        {"ジャンプ2", "CalbeTia.NovelEngine.Command.Jump2"},
        {"ラベル", "CalbeTia.NovelEngine.Command.Label"},
        {"キャラクター表示", "CalbeTia.NovelEngine.Command.CharacterShow"},
        {"キャラクター非表示", "CalbeTia.NovelEngine.Command.CharacterHide"},
        {"キャラクター更新", "CalbeTia.NovelEngine.Command.CharacterUpdate"},
        {"雨表示", "CalbeTia.NovelEngine.Command.EffectRainStart"},
        {"雨非表示", "CalbeTia.NovelEngine.Command.EffectRainStop"},
        {"炎表示", "CalbeTia.NovelEngine.Command.EffectFireStart"},
        {"炎非表示", "CalbeTia.NovelEngine.Command.EffectFireStop"},
        {"雪表示", "CalbeTia.NovelEngine.Command.EffectSnowStart"},
        {"雪非表示", "CalbeTia.NovelEngine.Command.EffectSnowStop"},
        {"カットイン表示", "CalbeTia.NovelEngine.Command.CutinShow"},
        {"カットイン非表示", "CalbeTia.NovelEngine.Command.CutinHide"},
        {"シート表示", "CalbeTia.NovelEngine.Command.SheetShow"},
        {"シート非表示", "CalbeTia.NovelEngine.Command.SheetHide"},
        {"シート更新", "CalbeTia.NovelEngine.Command.SheetUpdate"},
        {"トランジション001", "CalbeTia.NovelEngine.Command.Transition001"},
        {"トランジション002", "CalbeTia.NovelEngine.Command.Transition002"},
        {"トランジション003", "CalbeTia.NovelEngine.Command.Transition003"},
        {"UI表示", "CalbeTia.NovelEngine.Command.UIShow"},
        {"UI非表示", "CalbeTia.NovelEngine.Command.UIHide"},
        {"ウェイト", "CalbeTia.NovelEngine.Command.Wait"},
        {"名前入力", "CalbeTia.NovelEngine.Command.NameInput"},
        {"NULL", "CalbeTia.NovelEngine.Command.Null"},
        {"LIVE2D表示", "CalbeTia.NovelEngine.Command.CharacterShowLive2D"},
        {"LIVE2D非表示", "CalbeTia.NovelEngine.Command.CharacterHideLive2D"},
        {"LIVE2D更新", "CalbeTia.NovelEngine.Command.CharacterUpdateLive2D"},
        {"吹き出し表示", "CalbeTia.NovelEngine.Command.BalloonShow"},
        {"吹き出し非表示", "CalbeTia.NovelEngine.Command.BalloonHide"},
        {"ボイステキスト", "CalbeTia.NovelEngine.Command.VoiceText"},
    };

    /// <summary>
    /// コマンド生成
    /// </summary>
    /// <param name="context">コンテキスト情報</param>
    /// <param name="command">コマンド名</param>
    /// <param name="parameters">コマンドパラメータ</param>
    /// <param name="handler">NextEnabledを呼び出したら、実行されるイベント</param>
    public static AbstractCommand Create(Context context, string command, string[] parameters, EventHandler handler)
    {
      // 変な方法でコメント判定
      if (command[0] == '#') {
        // A leading '#' marks a comment line, which runs as the NULL command. The command must be
        // non-empty because its first character is read here.
        command = "NULL";
      }
      else if (commandList.ContainsKey(command) == false) {
        // コマンドが未登録時:NULLコマンドにしておく
        Debug.unityLogger.Log("CommandFactory", string.Format("not found command. value={0}", command));
        // Unregistered names are logged and run as the NULL entry instead of throwing here.
        command = "NULL";
      }

      // Type.GetType with a name that has no assembly part searches only the calling assembly and
      // the core library. Every class in the table must therefore live in the same assembly as
      // this factory.
      var commandType = Type.GetType( commandList[command] );
      if( commandType == null ){
        throw new UnityException( string.Format( "not found class type. command={0},className={1}", command, commandList[command] ) );
      }

      // Command instances are reused per class. A second Create for the same class returns the
      // same component re-initialized, so a reference returned earlier now sees the new parameters
      // and handler.
      AbstractCommand commandClass = NovelManager.Instance.GetComponent( commandType ) as AbstractCommand;
      if (commandClass == null) {
        commandClass = NovelManager.Instance.gameObject.AddComponent( commandType ) as AbstractCommand;
      }
      // Initialize receives the class name from the table, not the script's command name. For a
      // comment line, this is the NULL entry's class name.
      commandClass.Initialize( context, parameters, commandList[command], handler );
      return commandClass;
    }

    /// <summary>
    /// 指定のコマンドが存在するか
    /// </summary>
    /// <param name="command">存在を確認するコマンド</param>
    /// <returns>存在するか</returns>
    public static bool Has( string command )
    {
      return commandList.ContainsKey( command );
    }

    /// <summary>
    /// コマンド登録
    /// </summary>
    /// <param name="command">コマンド名</param>
    /// <param name="className">コマンド実行クラス名</param>
    public static void Register( string command, string className )
    {
      // Duplicate names are rejected rather than overwritten. A built-in command can only be
      // replaced by calling Unregister first.
      if (Has(command)) {
        throw new UnityException( string.Format( "alredy registed command. command={0},className={1}", command, className ) );
      }
      // The class is resolved now so that a bad name fails at registration. Create later resolves
      // it again by the same assembly rule.
      var commandType = Type.GetType( className );
      if( commandType == null ){
        throw new UnityException( string.Format( "not found class type. command={0},className={1}", command, className ) );
      }
      commandList.Add( command, className );
    }

    /// <summary>
    /// コマンド登録解除
    /// </summary>
    /// <param name="command">登録解除したいコマンド名</param>
    public static void Unregister(string command)
    {
      // Removing an unknown name does nothing. If "NULL" itself is unregistered, every later
      // comment or unknown line makes Create throw KeyNotFoundException.
      if (!Has(command)) {
        // 登録されていないので、戻る
        return;
      }

      commandList.Remove(command);
    }
  }
}
