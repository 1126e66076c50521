/*
 * Set tab of the scenery screen. It turns owned scenery ids into a list sorted by id, shows one
 * icon per entry, and previews the tapped scenery as the background. The selected id lives in
 * selectSceneryId, which SetBackGround writes, so both Awake's preview of the user's current
 * scenery and a tap count as a selection. The change button checks the selection, shows the
 * completion popup and sends the set request. A successful answer stores the new id in the shared
 * home data; a failed one shows an error dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using Brasatia.Common.Master;

using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Protocol.Scenery.Set;
using UniRx;

namespace Brasatia.Scenery
{
    public class ScenerySet : MonoBehaviour
    {
        [SerializeField]
        private Image BackGroundImage;

        [SerializeField]
        private GameObject SceneryBuyTab;

        [SerializeField]
        private Button BuyTabButton;

        [SerializeField]
        private Button ChangeButton;

        [SerializeField]
        private Text SceneryNum;

        [SerializeField]
        private Transform IconAnchor;
        [SerializeField]
        private Transform PopupAnchor;

        [SerializeField]
        private GameObject SceneryChangeCompletePopup;

        [SerializeField]
        private GameObject SceneryIcon;

        /// <summary>
        /// Entries ordered by ascending id; null until the first SetView.
        /// </summary>
        private List<SceneryData> sceneryList;

        /// <summary>
        /// Zero means nothing usable is selected, and CanChangeScenery rejects it.
        /// </summary>
        private int selectSceneryId;

        void Awake()
        {
            // This also sets selectSceneryId to the user's current scenery, so that icon is marked
            // when the list is rendered.
            SetBackGround(GameData.Instance.responseHomeFirst.user.scenery_id);
        }

        public void SetView(int[] sceneryIds)
        {
            if (sceneryList != null)
            {
                sceneryList.Clear();

            }
            else
            {
                sceneryList = new List<SceneryData>();
            }

            // Ids with no master row are dropped, and price stays 0. For ids [7, 3, 99] with no
            // row for 99, the list ends as [3, 7] and the count reads 2.
            for (int i = 0;i < sceneryIds.Length;i++)
            {
                SceneryData data = new SceneryData();
                var master = MasterDataManager.Data.Scenery
                        .Find((SceneryMaster s) => s.scenery_id == sceneryIds[i]);
                
                if (master != null)
                {
                    data.id = master.scenery_id;
                    data.name = master.name;

                    sceneryList.Add(data);
                }
            }
            
            SortSceneryList();

            UpdateSceneryNum();
        }

        public void UpdateSceneryNum()
        {
            SceneryNum.text = sceneryList.Count.ToString();
        }

        /// <summary>
        /// Count text and icons are not refreshed here; UpdateSceneryNum and RenderSceneryList do
        /// that. Neither AddList nor RemoveList does anything before SetView has created the list.
        /// </summary>
        public void AddList(SceneryData data)
        {
            if (sceneryList != null)
            {
                sceneryList.Add(data);
                SortSceneryList();
            }
        }

        public void RemoveList(int id)
        {
            if (sceneryList != null)
            {
                // Removing entries keeps the remaining order, so no re-sort is needed.
                sceneryList.RemoveAll(s => s.id == id);
            }
        }

        private void SortSceneryList()
        {
            var comparison = new System.Comparison<SceneryData>(Compare);

            sceneryList.Sort(comparison);
        }

        /// <summary>
        /// The sign of the id difference gives ascending id order.
        /// </summary>
        static int Compare(SceneryData a,SceneryData b)
        {
            return a.id - b.id;
        }

        public void OnBuyTabButtonClicked()
        {
            gameObject.SetActive(false);
            SceneryBuyTab.SetActive(true);

            var shopController = SceneryBuyTab.GetComponent<SceneryBuy>();
            shopController.SetBackGroundSelectId();
            shopController.RenderSceneryList();

            shopController.SetScrollListTop();
        }

        public void OnChangeButtonClicked()
        {
            if(!CanChangeScenery())
            {
                return;
            }

            // The popup is parented under PopupAnchor, which is shown for it and hidden again by
            // CloseAction.
            PopupAnchor.gameObject.SetActive(true);

            var popup = Instantiate(SceneryChangeCompletePopup,PopupAnchor).GetComponent<SceneryChangeCompletePopup>();
            popup.transform.localPosition = Vector3.zero;
            popup.transform.localScale = Vector3.one;

            popup.CloseAction += () =>
            {
                    PopupAnchor.gameObject.SetActive(false);
            };

            popup.Initialize();

            // A CLOSE result also hides PopupAnchor. AddTo ties the subscription to the popup's
            // GameObject, so it is disposed when the popup is destroyed.
            popup.OnResult
                .Where(result => { return result == Brasatia.Common.CommonPopup.Result.CLOSE; })
                .Subscribe(_ =>
                {
                        PopupAnchor.gameObject.SetActive(false);
                })
                .AddTo(popup.gameObject); ;

            // The request goes out right after the popup is shown; its result arrives later in
            // ScenerySetCallBack.
            SendRequestScenerySet();
        }

        private bool CanChangeScenery()
        {
            if (sceneryList.Count == 0)
            {
                CalbeTia.CommonDialog.ShowConfirmDialog("選択できる景観がありません。");

                return false;
            }

            // Zero also covers the default background, which Awake may already have set as the
            // selection.
            if (selectSceneryId == 0)
            {
                CalbeTia.CommonDialog.ShowConfirmDialog("景観を選択してください。");

                return false;
            }

            return true;
        }

        public void RenderSceneryList()
        {
            // Old icons are destroyed immediately so IconAnchor's child count matches the new
            // list.
            DeleteAllList();

            foreach (var data in sceneryList)
            {
                var icon = Instantiate(SceneryIcon, IconAnchor).GetComponent<SceneryIcon>();
                icon.GetComponent<Button>().SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);

                var sData = new SceneryData();
                icon.transform.localPosition = Vector3.zero;
                icon.transform.localScale = Vector3.one;

                sData.id = data.id;
                sData.name = data.name;
                sData.price = data.price;
                // Added before Render, because Render passes OnTap to the button at that moment.
                // Tapping the icon that is already selected does nothing; otherwise every icon is
                // deselected, this one is marked, and its background is loaded.
                icon.OnTap += () =>
                {
                    if(selectSceneryId != icon.Data.id)
                    {
                        SetAllIconAsSelected(false);
                        icon.SetSelected(true);
                        selectSceneryId = icon.Data.id;

                        SetBackGround(icon.Data.id);
                    }
                };

                icon.Render(sData, false, false);

                if (selectSceneryId == sData.id)
                {
                    icon.SetSelected(true);
                }
            }
        }

        public void SendRequestScenerySet()
        {
            var param = new RequestScenerySet();

            param.scenery_id = selectSceneryId;

            Protocol_ScenerySet.Send(param, (res) => {
                ScenerySetCallBack(res);
            }
                );
        }

        private void ScenerySetCallBack(CalbeTia.CommunicationProtocol.ResponseCommon<ResponseScenerySet> res)
        {
            if (res.result == null)
            {
                Debug.LogError("NG get ResponseScenerySet.");

                SetFailed();
                return;
            }
            Debug.Log("Receive ok. res.result=" + JsonUtility.ToJson(res.result));

            // The id the server returns, not the one requested, becomes the user's scenery_id in
            // the shared home data.
            SetSuccess(res.result.scenery_id);
        }

        private void SetSuccess(int id)
        {
            GameData.Instance.responseHomeFirst.user.scenery_id = id;
        }

        private void SetFailed()
        {

            CalbeTia.CommonDialog.ShowConfirmDialog("景観変更に失敗しました。");
        }

        public void SetBackGround(int id)
        {
            selectSceneryId = id;

            // Id 12 becomes "00012"; the sprite is assigned in SetBackGroundImage when the
            // asynchronous load finishes.
            string id_string = string.Format("{0:D5}", id);

            var operation = AssetBundleManager.LoadAssetAsync<Sprite>(
                bundleName: AssetbundleID.BACKGROUND(id_string),
                assetName: id_string,
                result: SetBackGroundImage);

            StartCoroutine(operation);

        }

        private void SetBackGroundImage(Sprite sprite)
        {
            BackGroundImage.sprite = sprite;
        }

        private void DeleteAllList()
        {
            // Walks backwards because each DestroyImmediate removes a child at once and shifts the
            // indices after it.
            for (int i = IconAnchor.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(IconAnchor.GetChild(i).gameObject);
            }
        }

        private void SetAllIconAsSelected(bool selected = true)
        {
            for (int i = 0; i < IconAnchor.childCount; i++)
            {
                var icon = IconAnchor.GetChild(i).gameObject.GetComponent<SceneryIcon>();

                if (icon != null)
                {
                    icon.SetSelected(selected);
                }
            }
        }

        public void SetScrollListTop()
        {
            StartCoroutine(ScrollTop());
        }

        private IEnumerator ScrollTop()
        {
            // Waits one frame so the newly created icons are laid out before ScrollController
            // reads sizes.
            yield return null;

            IconAnchor.GetComponent<ScrollController>().SetTopItem(0);
        }

    }
}
