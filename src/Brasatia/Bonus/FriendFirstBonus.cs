/*
 * Builds the first-time friend bonus popup. FriendFirstModel reads the day-type rows of the
 * FirstFriendBonus master table into a dictionary keyed by day, where each FriendFirstBonusData
 * holds a reward type, an id, a quantity and a medium icon. FriendFirstView receives the model
 * through SetModel. On UpdateView it pushes each entry into FriendRewardIconTable, which fills the
 * matching serialized RewardIconView. The table marks an entry received when its day is at or
 * below the login count. SetModel must run before UpdateView, and either close button hides and
 * destroys the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia.MVC;
using CalbeTia;
using UnityEngine;
using UnityEngine.UI;
using Serialize;
using Brasatia.Common.Master;
using Brasatia.Helper.Icon;


namespace Brasatia.Bonus
{
    /// <summary>
    /// One reward row. Its day comes from the master count and also serves as the entry's RewardDay
    /// key in the model.
    /// </summary>
    public class FriendFirstBonusData
    {
        public int        day;
        public GameEntityID type;
        public int        itemId;
        public int        num;

        public Sprite icon;

        public FriendFirstBonusData(FirstFriendBonusMaster master)
        {
            this.day = master.count;
            this.type = (GameEntityID)master.object_type;
            this.itemId = master.object_id;
            this.num = master.object_quantity;
            // The icon sprite is resolved once here, at medium size, from the converted type and
            // the item id.
            this.icon = IconImage.GetSprite(this.type, this.itemId, IconSize.M);
        }
    }

    public class FriendFirstModel : ModelBase
    {
        private bool _isFirst;
        private int  _loginNum;
        private Dictionary<RewardDay, FriendFirstBonusData> _loginBonus;

        public FriendFirstModel(bool first, int day)
        {
            this._isFirst = first;
            this._loginNum = day;

            this._loginBonus = new Dictionary<RewardDay, FriendFirstBonusData>();
            // Only rows whose target_type equals the DAY kind are kept, and all other rows are
            // ignored.
            List<FirstFriendBonusMaster> master = MasterDataManager.Data.FirstFriendBonus.FindAll(a => a.target_type == (int)FriendFirstType.DAY);

            foreach (FirstFriendBonusMaster m in master)
            {
                FriendFirstBonusData data = new FriendFirstBonusData(m);
                // The day is cast straight to RewardDay, so two master rows with the same count
                // make Add throw and abort construction.
                this._loginBonus.Add((RewardDay)data.day, data);
            }
        }

        /// <summary>
        /// Empty model: isFirst is false, loginNum is 0 and there are no bonuses, so UpdateView on
        /// a view holding it changes nothing.
        /// </summary>
        public FriendFirstModel()
        {
            this._loginBonus = new Dictionary<RewardDay, FriendFirstBonusData>();
        }
        
        #region Property
        public bool isFirst
        {
            get { return this._isFirst; }
            set { this._isFirst = value; }
        }
        
        /// <summary>
        /// ログイン日数
        /// </summary>
        public int loginNum
        {
            get { return this._loginNum; }
            set { this._loginNum = value; }
        }

        public Dictionary<RewardDay, FriendFirstBonusData> loginBonus { get{ return this._loginBonus;} }
        #endregion

        protected override void Release()
        {
            
        } 
    }

    //DataTable
    [Serializable]
    public class FriendRewardIconTable : TableBase<RewardDay, RewardIconView, FriendRewardPair>
    {
        public FriendRewardIconTable(){}

        /// <summary>
        /// Reads through the dictionary indexer, so it throws if no RewardIconView was serialized
        /// for that day.
        /// </summary>
        public RewardIconView GetIconView(RewardDay day)
        {
            return this.GetTable()[day];
        }

        /// <summary>
        /// Fills the icon for one day and sets receive by comparing the day's integer value with
        /// loginDay. For example, with loginDay 3, days 2 and 3 are received and day 4 is not.
        /// </summary>
        public void SetViewData(int loginDay, RewardDay day, FriendFirstBonusData data)
        {
            this.GetTable()[day].itemId = data.itemId;
            this.GetTable()[day].num    = data.num;
            this.GetTable()[day].icon.SetData(data.type, data.itemId);
			this.GetTable()[day].icon.Load();

            if ((int)day <= loginDay)
            {
                this.GetTable()[day].receive = true;
            }
            else
            {
                this.GetTable()[day].receive = false;
            }
        }
    }
    
    [Serializable]
    public class FriendRewardPair : KeyAndValue<RewardDay, RewardIconView>
    {
        public FriendRewardPair (RewardDay key, RewardIconView value) : base (key, value) {}
    }
    
    /// <summary>
    /// フレンドの初めて！ボーナス紹介
    /// </summary>
    public class FriendFirstView : ViewBase
    {
        [SerializeField]
        private FriendRewardIconTable _iconTable;
        [SerializeField]
        private Button _rightTopClose;
        [SerializeField]
        private Button _centerBottomClose;
        
        private FriendFirstModel _model;

        public bool visible
        {
            set { this.gameObject.SetActive(value); }
        }
        
        public void SetModel(FriendFirstModel model)
        {
            this._model = model;
        }

        private void OnClickClose()
        {
            this.visible = false;
			// Hides first and then destroys the whole popup GameObject, so the view cannot be
			// reopened after closing.
			UnityEngine.Object.DestroyObject(this.gameObject);
        }
        
        protected override IEnumerator Initialize()
        {
            this._rightTopClose.SetPlaySE(SeId.ID_00002_CANCEL);
            this._rightTopClose.onClick.AddListener(this.OnClickClose);
            this._centerBottomClose.SetPlaySE(SeId.ID_00001_CONFIRM);
            this._centerBottomClose.onClick.AddListener(this.OnClickClose);
            
            yield return null;
        }
        
        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }
        
        /// <summary>
        /// Requires SetModel first. Each bonus day must also exist in the icon table, or
        /// SetViewData throws.
        /// </summary>
        public void UpdateView()
        {
            foreach (FriendFirstBonusData d in this._model.loginBonus.Values)
            {
                this._iconTable.SetViewData(this._model.loginNum, (RewardDay)d.day, d);
            }
        }

        protected override void Release()
        {
            // Only the model reference is dropped; the button listeners stay attached.
            this._model = null;
        }
    }
}
