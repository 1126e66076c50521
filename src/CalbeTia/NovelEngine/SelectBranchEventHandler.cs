namespace CalbeTia.NovelEngine
{
    /// <summary>
    /// 分岐選択イベントハンドラ
    /// </summary>
    public delegate void SelectBranchEventHandler(object sender, SelectBranchEventArgs e);
}
