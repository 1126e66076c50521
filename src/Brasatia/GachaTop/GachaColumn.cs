/*
 * Drives one gacha column on the gacha top screen. It shows the player's currency balances and
 * ticket count, and fills up to three play buttons (limit, single, ten) from payment master rows.
 * It decides whether each button can be pressed, and on a press it either opens a shortfall popup
 * or writes the choice into the shared GachaPlayData singleton and switches to the gacha effect
 * scene. Initialize wires the button listeners and adds the step-up and satori handlers to the
 * mode table. Data and balance texts must be set before the button data setters, because the play
 * checks read _data and parse the balances back out of the Text fields.
 */
namespace Brasatia.GachaTop
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using CalbeTia;
    using CalbeTia.CommunicationProtocol;
    using CalbeTia.Extension;
    using CalbeTia.Manager;
    using CalbeTia.Object;
    using CalbeTia.Sound;
    using Brasatia.Common.Master;
    using Brasatia.Protocol.Gacha;
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;

    /// <summary>
    /// ガチャカラムの見た目
    /// </summary>
    public class GachaColumn : MonoBehaviour
    {

        /// <summary>
        /// Read by SetBanner to build the background asset name; the public gachaId property is a
        /// plain pass-through.
        /// </summary>
        private int _gachaId = 0;
        public int gachaId
        {
            get { return _gachaId; }
            set { _gachaId = value; }
        }

        private int _step = 0;
        public int step
        {
            get { return _step; }
            set { _step = value; }
        }

        private bool _satori = false;
        public bool satori
        {
            get { return _satori; }
            set { _satori = value; }
        }

        /// <summary>
        /// Read by UpdateGachaPlayButton (LIMIT only), GachaPlay, StepUpMode and UpdateLimitTime,
        /// and handed to the satori help callback, so it should be assigned before button data or
        /// mode.
        /// </summary>
        private GachaColumnData _data;
        public GachaColumnData data
        {
            get { return _data; }
            set { _data = value; }
        }



        [SerializeField]
        private Image _backgroundImg;


        // Currnecyパーツ
        [SerializeField]
        private GameObject _currencyParts;
        [SerializeField]
        private GameObject _payOnlyParts;
        [SerializeField]
        private GameObject _friendPointParts;
        [SerializeField]
        private GameObject _ticketParts;

        // 無料ジェム
        [SerializeField]
        private Text _freePoint;
        // 有償ジェム
        [SerializeField]
        private Text _payPoint;
        // 有償専用ジェム
        [SerializeField]
        private Text _payOnlyPoint;
        // 友情ポイント
        [SerializeField]
        private Text _friendPoint;


        // ガチャチケット
        [SerializeField]
        private Text _ticketName;
        [SerializeField]
        private Text _ticketPoint;

        /// <summary>
        /// Looks up the bill master row for the label. When no row matches, the old label stays but
        /// the count is still written. UpdateGachaPlayButton later parses this count text back as
        /// an int.
        /// </summary>
        public void SetTicketPoint(int billId, int quantity)
        {

            // チケット
            var bill = MasterDataManager.Data.Bill.Find(a => a.bill_id == billId);
            if (bill != null)
            {
                _ticketName.text = bill.name + "：";
            }

            _ticketPoint.text = quantity.ToString();
        }

        /// <summary>
        /// The free, paid and friend balances written through these setters are parsed back with
        /// int.Parse by GachaPlay and UpdateGachaPlayButton, so they must be plain whole numbers.
        /// </summary>
        public string freePoint
        {
            set { _freePoint.text = value; }
        }

        public string payPoint
        {
            set { _payPoint.text = value; }
        }
        public string payOnlyPoint
        {
            set { _payOnlyPoint.text = value; }
        }

        public string friendPoint
        {
            set { _friendPoint.text = value; }
        }

        [SerializeField]
        private GameObject _satoriMode;

        [SerializeField]
        private Text _satoriTime;

        [SerializeField]
        private Button _satoriHelp;

        /// <summary>
        /// Starts as a no-op so OnSatoriHelp can invoke it before any handler has been assigned.
        /// </summary>
        private Action<GachaColumnData> _onClickSatoriHelp = _ => { };
        public Action<GachaColumnData> OnClickSatoriHelp
        {
            get { return _onClickSatoriHelp; }
            set { _onClickSatoriHelp = value; }
        }


        [SerializeField]
        private GameObject _stepupInfo;

        [SerializeField]
        private Text _stepupNum;

        [SerializeField]
        private Text _stepupCircumference;


        /// <summary>
        /// Prefab instantiated by GachaPlay when the balance is below the price; it needs a
        /// NoPaymentPopup component.
        /// </summary>
        public GameObject NoPaymentPopUp;

        [SerializeField]
        // ボタンのオブジェクトを一括管理しているTable
        private GachaBtnTable _btnTable;

        /// <summary>
        /// Fetches the map from the serialized GachaBtnTable on every access; this class indexes
        /// LIMIT, ONE_PLAY and TEN_PLAY directly, so all three keys are expected.
        /// </summary>
        private Dictionary<ButtonType, Button> btnTable
        {
            get { return _btnTable.GetTable(); }
        }


        [SerializeField]
        private Text _limitDate;

        [SerializeField]
        private GameObject _limitBalloon;


        /// <summary>
        /// 現状あるボタンの数
        /// </summary>
        private int _buttonActiveCount = 0;

        /// <summary>
        /// 現状のボタンの数
        /// </summary>
        public int buttonActiveCount
        {
            get { return _buttonActiveCount; }
        }

        /// <summary>
        /// レアフェス開催日
        /// </summary>
        /// <param name="category"></param>
        private void SetLimitDate(GachaCategory category, string limitText = "")
        {

            // Only the BEGINNER category shows the date; for any other category the text object is
            // hidden and limitText is ignored.
            if (category != GachaCategory.BEGINNER)
            {
                _limitDate.gameObject.SetActive(false);
                return;
            }

            _limitDate.text = limitText;

        }


        /// <summary>
        /// For BEGINNER this writes the date and sets the balloon's Animator speed to 1, so the
        /// balloon object needs an Animator; other categories just hide the balloon.
        /// </summary>
        public void SetLimitBalloon(GachaCategory category, string limitText = "")
        {
            if (category != GachaCategory.BEGINNER)
            {
                _limitBalloon.SetActive(false);
                return;
            }

            //LimitDate設定
            SetLimitDate(category, limitText);
            _limitBalloon.GetComponent<Animator>().speed = 1f;

        }


        // ガチャ開始ボタンにデータを放り込む

        // 各ボタンに紐つけるMasterデータ保持用テーブル
        private Dictionary<ButtonType, GachaPaymentMaster> _btnDataTable = new Dictionary<ButtonType, GachaPaymentMaster>();


        /// <summary>
        /// The getter throws KeyNotFoundException until a non-null value has been assigned.
        /// Assigning null only hides the button and leaves any earlier entry and the count as they
        /// were. A non-null value is stored, the button's pressable state and price label are
        /// refreshed, and the active count rises by one per assignment. It does not reactivate a
        /// button hidden earlier.
        /// </summary>
        public GachaPaymentMaster limitBtnData
        {
            get
            {
                return _btnDataTable[ButtonType.LIMIT];
            }
            set
            {
                //null 非表示
                if (value == null)
                {
                    btnTable[ButtonType.LIMIT].gameObject.SetActive(false);
                    return;
                }

                if (!_btnDataTable.ContainsKey(ButtonType.LIMIT)) _btnDataTable.Add(ButtonType.LIMIT, null);
                _btnDataTable[ButtonType.LIMIT] = value;

                // Both calls read the entry back from _btnDataTable, so they must follow the store
                // above.
                UpdateGachaPlayButton(ButtonType.LIMIT);
                SetButtonUpdatePrice(ButtonType.LIMIT);

                _buttonActiveCount++;

            }
        }

        /// <summary>
        /// Same pattern as limitBtnData, for the single-play button.
        /// </summary>
        public GachaPaymentMaster oneBtnData
        {
            get
            {
                return _btnDataTable[ButtonType.ONE_PLAY];
            }
            set
            {
                //null 非表示
                if (value == null)
                {
                    btnTable[ButtonType.ONE_PLAY].gameObject.SetActive(false);
                    return;
                }

                if (!_btnDataTable.ContainsKey(ButtonType.ONE_PLAY)) _btnDataTable.Add(ButtonType.ONE_PLAY, null);
                _btnDataTable[ButtonType.ONE_PLAY] = value;

                UpdateGachaPlayButton(ButtonType.ONE_PLAY);
                SetButtonUpdatePrice(ButtonType.ONE_PLAY);

                _buttonActiveCount++;
            }
        }

        /// <summary>
        /// Same pattern as limitBtnData, for the ten-play button.
        /// </summary>
        public GachaPaymentMaster tenBtnData
        {
            get
            {
                return _btnDataTable[ButtonType.TEN_PLAY];
            }
            set
            {
                //null 非表示
                if (value == null)
                {
                    btnTable[ButtonType.TEN_PLAY].gameObject.SetActive(false);
                    return;
                }

                if (!_btnDataTable.ContainsKey(ButtonType.TEN_PLAY)) _btnDataTable.Add(ButtonType.TEN_PLAY, null);
                _btnDataTable[ButtonType.TEN_PLAY] = value;

                UpdateGachaPlayButton(ButtonType.TEN_PLAY);
                SetButtonUpdatePrice(ButtonType.TEN_PLAY);

                _buttonActiveCount++;
            }

        }


        /// <summary>
        /// Writes the price into the first Text under the button. LIMIT shows first_price and the
        /// other buttons show price, and a value that formats as 0 is shown as the free label. It
        /// then passes object_type and object_id to the button's GachaPlayButton so it can show the
        /// matching currency icon.
        /// </summary>
        private void SetButtonUpdatePrice(ButtonType type)
        {
            if (_btnDataTable[type] == null) return;

            Text priceTxt = btnTable[type].GetComponentInChildren<Text>();
            string price = _btnDataTable[type].price.ToString();

            if (type == ButtonType.LIMIT)
            {
                price = _btnDataTable[type].first_price.ToString();
            }

            if (price == "0") price = "無料";

            priceTxt.text = price;

            //他課金要素
            GachaPlayButton btn = btnTable[type].GetComponent<GachaPlayButton>();

            ObjectType objType = (ObjectType)_btnDataTable[type].object_type;
            int objId = _btnDataTable[type].object_id;

            btn.SetIcon(objType, objId);

        }


        /// <summary>
        /// Hands the current column data to whatever handler was set through OnClickSatoriHelp.
        /// </summary>
        private void OnSatoriHelp()
        {
            _onClickSatoriHelp(_data);
        }



        /// <summary>
        /// AddListener and += both accumulate, so each call adds another set of listeners and mode
        /// handlers; it is meant to run once per column. The data argument is not used.
        /// </summary>
        public IEnumerator Initialize(object data)
        {


            _satoriHelp.onClick.AddListener(OnSatoriHelp);

            // SEの追加
            btnTable[ButtonType.LIMIT].SetPlaySE(SeId.ID_00001_CONFIRM);
            btnTable[ButtonType.LIMIT].onClick.AddListener(() =>
            {
                GachaPlay(ButtonType.LIMIT);
            });


            btnTable[ButtonType.ONE_PLAY].SetPlaySE(SeId.ID_00001_CONFIRM);
            btnTable[ButtonType.ONE_PLAY].onClick.AddListener(() =>
            {
                GachaPlay(ButtonType.ONE_PLAY);

            });

            btnTable[ButtonType.TEN_PLAY].SetPlaySE(SeId.ID_00001_CONFIRM);
            btnTable[ButtonType.TEN_PLAY].onClick.AddListener(() =>
            {
                GachaPlay(ButtonType.TEN_PLAY);
            });

            // Appends to the no-op entries in _gachaViewTable; until this runs, setting mode
            // changes nothing on screen.
            _gachaViewTable[GachaMode.NONE] += Nothing;
            _gachaViewTable[GachaMode.STEP_UP] += StepUpMode;
            _gachaViewTable[GachaMode.SATORI] += SatoriMode;

            yield return null;
        }



        /// <summary>
        /// ガチャ更新（ガチャを引いたタイミングで更新する必要がある）
        /// </summary>
        public void UpdateGachaPointParts(ObjectType type, int id)
        {
            // All four panels are hidden first, so after the switch exactly one is visible, or
            // none when the type and id match no case.
            _currencyParts.SetActive(false);
            _payOnlyParts.SetActive(false);
            _friendPointParts.SetActive(false);
            _ticketParts.SetActive(false);


            switch (type)
            {
                case ObjectType.GEM:
                    if (id == 2) //ガチャ専用ジェム
                    {
                        _payOnlyParts.SetActive(true);
                    }
                    else //あたり前のジェム
                    {
                        _currencyParts.SetActive(true);
                    }
                    break;
                case ObjectType.POINT:
                    // POINT ids other than 2, 23, 24 and 25 leave every panel hidden.
                    switch (id)
                    {
                        case 2: //友情ポイント
                            _friendPointParts.SetActive(true);
                            break;

                        // 各ガチャジェム
                        case 23:
                        case 24:
                        case 25:
                            _ticketParts.SetActive(true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// 購入ボタンのアクティブ判定更新（購入判定が変わるたびに更新する）
        /// </summary>
        /// <param name="btnType"></param>
        public void UpdateGachaPlayButton(ButtonType btnType)
        {
            // This method only ever turns buttons off, never back on. LIMIT is disabled whenever
            // dailyCount is above 0, before its price is looked at.
            if (btnType == ButtonType.LIMIT && _data.dailyCount > 0)
            {
                btnTable[btnType].interactable = false;
                return;
            }


            // Throws KeyNotFoundException for a type whose data setter never received a non-null
            // value.
            GachaPaymentMaster paymentInfo = _btnDataTable[btnType];

            // ジェムが足りるかのフラグ
            if (paymentInfo.object_type == 2)
            {

                // The balance comes from the on-screen text: object_id 2 reads the friend point
                // text and any other id reads the ticket count, so int.Parse throws if that text
                // is empty or not a whole number.
                int haveGemCount = 0;
                if (paymentInfo.object_id == 2)//友情ジェム
                {
                    haveGemCount = int.Parse(_friendPoint.text);
                }
                else
                {// 各ガチャジェム
                    haveGemCount = int.Parse(_ticketPoint.text);
                }


                // LIMIT compares first_price and the others compare price; for example, a price of
                // 10 with 9 held disables the button, while 10 held leaves it as it was.
                if ((btnType == ButtonType.LIMIT ? paymentInfo.first_price : paymentInfo.price) > haveGemCount)
                {
                    btnTable[btnType].interactable = false;
                }

            }


            // While LIMIT is visible and still pressable, the single and ten buttons are disabled.
            // The result depends on LIMIT's state when this runs, so the order of the data setters
            // matters.
            if (btnType != ButtonType.LIMIT &&
                btnTable[ButtonType.LIMIT].interactable &&
               btnTable[ButtonType.LIMIT].gameObject.activeSelf)
            {
                btnTable[btnType].interactable = false;
            }
        }


        /// <summary>
        /// The id is zero-padded to eight digits (42 becomes 00000042) and used both to build the
        /// asset bundle identifier and as the asset name inside it.
        /// </summary>
        public void SetBanner()
        {
            Debug.LogWarning($"Gacha Column bunner id => {_gachaId}");
            string str_gachaId = string.Format("{0:D8}", _gachaId);

            var identifier = AssetbundleID.GACHA_BGBANNER(str_gachaId);
            _backgroundImg.sprite = AssetBundleManager.LoadAsset<Sprite>(identifier, str_gachaId);
        }


        /// <summary>
        /// ガチャプレイボタン押下所操作
        /// </summary>
        /// <param name="btnType"></param>
        private void GachaPlay(ButtonType btnType)
        {
            GachaPaymentMaster paymentInfo = _btnDataTable[btnType];

            // Rows with object_type 2 skip this check, because UpdateGachaPlayButton already
            // disabled their button when the balance was short.
            if (paymentInfo.object_type != 2)
            {
                // ジェムの合計が決済金額より少ない
                int haveGemPayMent = 0;
                // object_type 1 with id 0 or 1 counts free plus paid gems, and id 2 counts paid
                // only; any other combination keeps the balance at 0. Example: free 30 plus paid
                // 20 against a price of 50 passes, against 60 it opens the popup.
                if (paymentInfo.object_type == 1 && (paymentInfo.object_id == 1 || paymentInfo.object_id == 0))
                {
                    haveGemPayMent = int.Parse(_freePoint.text) + int.Parse(_payPoint.text);//無料 + 有料

                }
                else if (paymentInfo.object_type == 1 && paymentInfo.object_id == 2)
                {
                    haveGemPayMent = int.Parse(_payPoint.text);
                }


                if (haveGemPayMent < (btnType == ButtonType.LIMIT ? paymentInfo.first_price : paymentInfo.price))
                {

                    // OK changes to the shop scene and destroys the popup, Close only destroys it;
                    // the return below keeps the gacha from starting.
                    var obj = Instantiate(NoPaymentPopUp);

                    var noPaymentPopUp = obj.GetComponent<NoPaymentPopup>();
                    noPaymentPopUp.SetDialog(
                        /* OK */() =>
                        {
                            SceneSystemManager.ChangeScene(SceneID.SHOP);
                            Destroy(noPaymentPopUp.gameObject);
                        },
                        /* Close */() =>
                        {
                            Destroy(noPaymentPopUp.gameObject);
                        });

                    CommonDialog.ShowAsDialog(noPaymentPopUp.gameObject);
                    return;
                }


            }

            //ガチャボタンSE
            int[] thirteenHotoke = GachaLib.GetRandomThirteenHotoke(1);
            // Picks one random id from GachaLib's list and plays the gacha-play voice for it
            // before the scene change.
            var id = SoundConfigure.GetCommonVoiceId(thirteenHotoke[0], VoiceId.ID_08101_OTHER_GACHA_PLAY);
            SoundManager.Play(id);

            // The effect scene receives the choice only through this singleton, so all four fields
            // are written before ChangeScene; playNum takes the row's play_max.
            SingletonObject<GachaPlayData>.Instance.gachaId = _btnDataTable[btnType].gacha_id;
            SingletonObject<GachaPlayData>.Instance.category = _data.category;
            SingletonObject<GachaPlayData>.Instance.paymentId = _btnDataTable[btnType].payment_id;
            SingletonObject<GachaPlayData>.Instance.playNum = _btnDataTable[btnType].play_max; // ボタン系の引いた回数

            SceneSystemManager.ChangeScene(SceneID.GACHA_EFFECT);

        }






        private GachaMode _mode;
        /// <summary>
        /// The setter calls every handler in _gachaViewTable, passing true only for the chosen
        /// mode, so the parts of other modes are hidden. The handlers run before _mode is updated.
        /// </summary>
        public GachaMode mode
        {
            get { return _mode; }
            set
            {
                var mod = false;
                 
                foreach(GachaMode m in _gachaViewTable.Keys)
                {
                    mod = false;
                    if(m == value)
                    {
                        mod = true;
                    }
                    _gachaViewTable[m](mod);
                }


                _mode = value;
            }
        }

        /// <summary>
        /// Starts with a no-op per mode so the mode setter can invoke every entry without null
        /// checks; Initialize appends the real handlers.
        /// </summary>
        private Dictionary<GachaMode, Action<bool>> _gachaViewTable = new Dictionary<GachaMode, Action<bool>>()
        {
            { GachaMode.NONE,    (bool _) => { } },
            { GachaMode.STEP_UP, (bool _) => { } },
            { GachaMode.SATORI,  (bool _) => { } },
        };


        /// <summary>
        /// Runs on every mode change, with false as well, so the texts are refreshed even while
        /// hidden. The second text is stepup divided by step_playtimes, rounded up, or 1 when
        /// stepup is 0; for example, 7 with step_playtimes 3 gives 3, and 6 gives 2.
        /// </summary>
        private void StepUpMode(bool value)
        {
            _stepupInfo.SetActive(value);
            _stepupNum.text = _data.stepup.ToString();
            if (_data.stepup == 0)
            {
                _stepupCircumference.text = "1";
            }
            else
            {
                var circumference = Math.Ceiling((double)_data.stepup / (double)_data.master.step_playtimes);
                _stepupCircumference.text = circumference.ToString();
            }
        }

        /// <summary>
        /// 悟りモードに切り替えるとき
        /// </summary>
        private void SatoriMode(bool value)
        {
            _satoriMode.SetActive(value);
            if (value)
            {
                // Each time satori is selected, another countdown subscription is added; AddTo
                // disposes it when this column is destroyed.
                TimeSystemManager.Instance.CountDownObservable.Subscribe(now =>
                {
                    UpdateLimitTime(GachaType.FEVER, now);

                }).AddTo(this);
            }
        }

        /// <summary>
        /// レアフェスの開催終了までの残り時間更新
        /// </summary>
        private void UpdateLimitTime(GachaType type, DateTime now)
        {
            GameObject go = null;
            Text i_text = null;


            TimeSpan d_time = TimeSpan.Zero;
            // The expiry string is parsed on each tick, and DateTime.Parse throws if it cannot be
            // read. Once now reaches the expiry, the remaining span stays zero.
            if (now < DateTime.Parse(_data.resp.step_expire_at))
            {
                d_time = DateTime.Parse(_data.resp.step_expire_at) - now;
            }
            switch (type)
            {
                // Only FEVER maps to a target, the satori panel and its time text.
                case GachaType.FEVER:
                    go = _satoriMode;
                    i_text = _satoriTime;
                    break;
            }

            // Shows hours, minutes and seconds without padding, so 1 h 5 min 3 s becomes 1:5:3 and
            // whole days are not shown; at zero the satori panel is hidden.
            if (d_time != TimeSpan.Zero)
            {
                i_text.text = d_time.Hours + ":" + d_time.Minutes + ":" + d_time.Seconds;
            }
            else
            {
                go.SetActive(false);
                TimeSystemManager.Instance.CountDownObservable.TakeUntilDestroy(this);
            }


        }



        /// <summary>
        /// Handler for the NONE mode; it leaves the view as it is.
        /// </summary>
        private void Nothing(bool value)
        {
        }



        // Start is called before the first frame update
        private void Start()
        {

        }

        // Update is called once per frame
        private void Update()
        {

        }
    }
}
