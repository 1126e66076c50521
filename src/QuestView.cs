/*
 * Collects the scene references of the quest screen for the controller: the type tab, the area
 * list, the daily and main quest lists, the detail prefab and its current instance, the character
 * quest holder and controller, and the event banner and top view. QuestController fills the model
 * field and the lists' models during its initialization.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Quest;
using Brasatia.Quest.Event;
using Brasatia.Quest.Hotoke;

using UnityEngine;
using UnityEngine.UI;
using UniRx;
using CalbeTia.MVC;


/// <summary>
/// クエスト画面
/// </summary>
public partial class QuestView : MonoBehaviour
{
    //簡易タブ処理
    #region タブ
    public TabController questTypeSelectTab;
    #endregion
    
    #region クエストエリア

    /// <summary>
    /// クエストエリア(無限スクロール)
    /// </summary>
    public AreaNodeList areaNodeListView;

    #endregion

    #region 日単位クエスト

    /// <summary>
    /// クエストリスト表示画面
    /// </summary>
    public DailyQuestList dailyQuestList;

    #endregion

    #region クエストリスト

    /// <summary>
    /// クエストリスト表示画面
    /// </summary>
    public MainQuestList mainQuestList;

    #endregion

    #region クエスト詳細

    /// <summary>
    /// クエスト詳細表示画面
    /// </summary>
    [SerializeField]
    public QuestDetailController questDetailControllerPref;
    /// <summary>
    /// Replaced by a new instance from the prefab each time a main or daily quest detail is opened.
    /// </summary>
    public QuestDetailController questDetailController;

    #endregion

    #region 仏クエスト

    /// <summary>
    /// 仏クエストトップ
    /// </summary>
    public GameObject hotokeQuestTopViewHolder;

    /// <summary>
    /// 仏クエストコントローラ
    /// </summary>
    public HotokeQuestController hqController;

    #endregion

    #region イベントクエスト

    /// <summary>
    /// イベントバナー
    /// </summary>
    public Button eventBanner;

    /// <summary>
    /// イベントトップ
    /// </summary>
    public AbstractEventController eventTopView;

    #endregion

    /// <summary>
    /// Shared with the lists so they read the same quest data as the controller.
    /// </summary>
    public QuestModel model;

    public ControllerBase controllerBase;


}
