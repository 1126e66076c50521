/*
 * Loads novel master tables from the "data" asset bundle. LoadMaster turns a text asset into
 * non-comment, unescaped lines. LoadCharacter and LoadStory split each line on tabs and require a
 * fixed column count, while LoadGallery joins the columns with underscores.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace CalbeTia.NovelEngine
{
  /// <summary>
  /// マスターデータの読み込み処理
  /// </summary>
  public class Master : MonoBehaviour
  {
    /// <summary>
    /// キャラヘルパを読み込む
    /// </summary>
    public static string[][] LoadCharacter( int charId )
    {
      // The ID is padded to two digits, so charId 3 reads "character_03". Every row must have
      // exactly 2 columns.
      string charFile = string.Format( "character_{0:00}", charId );
      string[] data = LoadMaster( charFile );
      return SplitData(charFile, data, 2);
    }

    /// <summary>
    /// ストーリ情報を読み込む
    /// </summary>
    /// <param name="storyId">ストーリーID</param>
    /// <returns>ストーリー情報</returns>
    public static string[][] LoadStory( int charId, int storyId )
    {
      // charId 3 and storyId 12 give "story_03_012_dev", and every row must have 9 columns.
      string storyFile = string.Format( "story_{0:D2}_{1:D3}_dev", charId, storyId );
      string[] data = LoadMaster( storyFile );
      return SplitData(storyFile, data, 9);
    }

    /// <summary>
    /// ギャラリー情報を読み込む
    /// </summary>
    /// <param name="charId">キャラクターID</param>
    /// <returns>ギャラリー情報</returns>
    public static string[] LoadGallery( int charId )
    {
      string galleryFile = string.Format( "gallery_{0:00}", charId );
      string[] data = LoadMaster( galleryFile );
      // Each tab becomes '_', so a row of "a", tab, "b" becomes "a_b".
      return ReplaceData( data, '_' );
    }

    /// <summary>
    /// マスター情報を読み込む
    /// </summary>
    /// <param name="file">ファイル名</param>
    /// <returns>行配列</returns>
    private static string[] LoadMaster( string file )
    {
      TextAsset textAsset = AssetBundleManager.LoadAsset<TextAsset>("data", file);
      string[] temp = textAsset.text.Split('\n');
      // Text without any newline splits into one entry and is rejected, even if that single line
      // holds data.
      if (temp.Length <= 1) {
        throw new UnityException("invalid novel master data. " + file);
      }
      var list = new List<string>();
      for (int i = 0; i < temp.Length; i++) {
        // Empty or whitespace-only lines and lines starting with '#' are dropped. A '#' after
        // leading spaces does not mark a comment.
        if (temp[i].Trim().Length == 0 || temp[i][0] == '#') {
          // コメント行削除
          continue;
        }
        if (temp[i].Length > 0) {
          // Regex.Unescape turns escape sequences such as backslash-t into real characters, so an
          // escaped tab becomes a column separator in SplitData.
          list.Add( Regex.Unescape( temp[i] ) );
        }
      }
      // A file made only of comments and blank lines is rejected.
      if (list.Count == 0) {
        throw new UnityException("invalid novel master data. " + file);
      }

      return list.ToArray();
    }

    private static string[][] SplitData(string file, string[] data, int columns)
    {
      List<string[]> temp = new List<string[]>();
      foreach (string record in data) {
        string[] split = record.Split('\t');
        // A row with any other column count aborts the whole load, and no partial result is
        // returned.
        if (split.Length != columns) {
          throw new UnityException( string.Format( "invalid novel master data. file={0},line={1},columns={2}", file, record, columns ) );
        }
        temp.Add(split);
      }
      return temp.ToArray();
    }

    private static string[] ReplaceData(string[] data, char repChar)
    {
      List<string> temp = new List<string>();
      foreach (string record in data) {
        string replaced = record.Replace('\t', repChar);
        temp.Add(replaced);
      }
      return temp.ToArray();
    }
  }
}
