/*
 * Reads goods master data lazily from the "goods_dev" table and answers per-ID queries. Stored
 * records keep the flag in column 1 and the per-language names after it. GetData drops column 0,
 * so GetFlag reads index 0 and GetName reads language indexes from 1 upward of that shortened
 * record.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CalbeTia.NovelEngine
{
  /// <summary>
  /// 商品マスターデータのAPI
  /// </summary>
  public static class Goods
  {
    private static Dictionary<string, string[]> masterData;

    private static void LoadData()
    {
      // The table loads on first use and stays in the static field for all later calls.
      if( masterData == null ){
        Debug.Log( "call Development" );
        masterData = CalbeTia.Text.Loader.IndexedTab( "data", "goods_dev", 0 );
        return;
      }
    }

    public const int FLAG_PURCHASE   = 0x0001;
    public const int FLAG_SNS_SHARE  = 0x0002;

    /// <summary>
    /// 指定のIDの商品の名前を指定の言語で返す
    /// </summary>
    /// <param name="goodsId">商品ID</param>
    /// <returns>商品の名前</returns>
    public static string GetName( string goodsId, SystemLanguage lang )
    {
      LoadData();

      // 不当なIDチェック
      if( !masterData.ContainsKey( goodsId ) ){
        throw new UnityException( "not found goodsId. value=" + goodsId );
      }

      string[] record = GetData( goodsId );
      int langIdx     = Localization.LangToIndex( lang );

      // 不当な言語IDチェック
      if( langIdx <= 0 || langIdx > (record.Length - 1) ){
        throw new UnityException( "not found lang Idx. lang=" + lang );
      }

      return record[langIdx];
    }

    /// <summary>
    /// 指定のIDの商品データのフラグを取得
    /// </summary>
    /// <param name="goodsId">商品ID</param>
    /// <returns>商品フラグ</returns>
    public static int GetFlag( string goodsId )
    {
      LoadData();

      // 不当なIDチェック
      if( !masterData.ContainsKey( goodsId ) ){
        throw new UnityException( "not found goodsId. value=" + goodsId );
      }

      string[] record = GetData( goodsId );

      return int.Parse( record[0] );
    }

    /// <summary>
    /// 指定のIDの商品データを言語込みでStringの配列で返す
    /// </summary>
    /// <param name="goodsId">商品ID</param>
    /// <returns>商品の名前の配列</returns>
    public static string[] GetData( string goodsId )
    {
      LoadData();

      // 不当なIDチェック
      if( !masterData.ContainsKey( goodsId ) ){
        throw new UnityException( "not found goodsId. value=" + goodsId );
      }
      // Copies every column after the first, so a stored record of 4 columns yields 3.
      int size     = masterData[goodsId].Length - 1;
      string[] ret = new string[size];
      for( int i = 0; i < size; i++ ){
        ret[i] = masterData[goodsId][i+1];
      }
      return ret;
    }

    public static string[] GetIds()
    {
      LoadData();

      List<string> ret = new List<string>();
      foreach( KeyValuePair<string, string[]> item in masterData ){
        string [] record = item.Value;
        int flg = int.Parse( record[1] );
        // Only an exact flag of FLAG_PURCHASE is listed; a value of 3 (purchase plus SNS share) is
        // skipped.
        if( flg != Goods.FLAG_PURCHASE ) continue;
        ret.Add( item.Key );
      }
      return ret.ToArray();
    }
  }
}
