namespace Brasatia.Common.Master
{
    /// <summary>
    /// シーンマスタデータ
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    public class SceneMaster
    {
        /// <summary>
        /// シーンのタイプ（type）
        /// 1:通常のアドベンチャー、それ以外:バトル背景つき
        /// </summary>
        public enum Type
        {
            NORMAL = 1,
        }

        /// <summary>
        /// シーンID
        /// </summary>
        public int scene_id;
        /// <summary>
        /// シーン名
        /// </summary>
        public string name;
        /// <summary>
        /// 判別用
        /// 1:クエスト
        /// 2:マス
        /// </summary>
        public int type;
        /// <summary>
        /// エリア、ホトケ、クエスト、マスごとの紐付け判別用
        /// </summary>
        public int category;
        /// <summary>
        /// マスターデータのクエストテーブルのarea_Idと紐づく
        /// </summary>
        public int area_id;
        /// <summary>
        /// マスターデータのクエストテーブルのquest_idと紐づく
        /// </summary>
        public int quest_id;
        /// <summary>
        /// マスターデータのマステーブルのsquare_idと紐づく
        /// </summary>
        public int square_id;
        /// <summary>
        /// 再生可能なシーンの場合の出演ホトケ情報
        /// </summary>
        public string party_hotoke;
        /// <summary>
        /// 再生可能なシーンの場合に読むホトケの情報
        /// 一人しかいない場合がある
        /// </summary>
        public string read_scene;
        /// <summary>
        /// クエストシーンの場合のクエスト名
        /// </summary>
        public int quest_category;
        /// <summary>
        /// クエストのクリアフラグ
        /// </summary>
        public int is_clear;
        /// <summary>
        /// 解放条件：対象エリアID
        /// </summary>
        public int condition_area_id;
        /// <summary>
        /// 解放条件：対象クエストID
        /// </summary>
        public int condition_quest_id;
        /// <summary>
        /// 解放条件：達成必要回数（クリア数）
        /// </summary>
        public int condition_count;
        /// <summary>
        /// シーンファイル
        /// </summary>
        public string scene_file;
    }
}
