/*
 * Runs a tutorial screen where the player picks one character from Consts.THIRTEEN_HOTOKE_IDS and
 * sends that choice to the server. Initialize builds one ColumnParts per matching master record
 * into _partsList, keyed by hotoke_id. It also spawns a clickable column for each record, and a
 * column's click feeds Select. Select sets _selectId, the state shared by the voice button, the
 * decision popup and the request, and swaps the displayed Live2D model and name plate. Confirming
 * the popup sends the request; the response marks the tutorial flag locally, hands the id to
 * TutorialCharacterJoinData and changes to the CHARACTERJOIN scene.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Playables;
using CalbeTia;
using CalbeTia.MVC;
using UniRx;
using UnityEngine.Events;
using CalbeTia.Manager;
using CalbeTia.Sound;
using System.Collections.Generic;
using Brasatia.Common.Master;
using Brasatia.Protocol.Tutorial.Hotoke;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Object;
using Live2D.Cubism.Rendering;
using UnityEngine.UI;
using Sprite = UnityEngine.Sprite;

namespace Brasatia.Tutorial.CharaSelect
{
	public class TutorialCharacterSelectController : ControllerBase
    {
        /// <summary>
        /// Single bit (value 16) that is OR'ed into the user's tutorial flags and sent as the
        /// request flag once a character is chosen.
        /// </summary>
        private const int TUTORIAL_HOTOKE = 16;

		[SerializeField]
		private Transform _listParent;
        [SerializeField]
        private GameObject _selectChara;
        public LipSyncManager lipSyncManager;

        [SerializeField]
        private Image _charaName;
        [SerializeField]
        private Button _btnVoice;
        [SerializeField]
        private Button _btnDecision;
        [SerializeField]
        private GameObject _popup;
        [SerializeField]
        private TutorialCharacterSelectIcon _popupIcon;
        [SerializeField]
        private Button _popupClose;
        [SerializeField]
        private Button _popupCancel;
        [SerializeField]
        private Button _popupDecision;

        private List<HotokeMaster> _masterList;
        /// <summary>
        /// Assets per character, keyed by hotoke_id; Add throws if the master list yields the same
        /// id twice.
        /// </summary>
        private Dictionary<int, ColumnParts> _partsList = new Dictionary<int, ColumnParts>();
        /// <summary>
        /// Currently selected id; it stays at 0 until the first Select call sets it.
        /// </summary>
        private int _selectId;

        /// <summary>
        /// Live2D instance on screen, destroyed before each replacement so only one exists under
        /// _selectChara.
        /// </summary>
        GameObject selectChar;
        /// <summary>
        /// Returns the screen's own bundle plus the sound, common and Live2D bundles for every id,
        /// so N ids give 3N + 1 names.
        /// </summary>
        protected override string[] GetRequiredAssetBundles()
        {
            List<string> list = new List<string>();
            list.Add(AssetbundleID.TUTORIAL_CHARASELECT);
            foreach (int i in Consts.THIRTEEN_HOTOKE_IDS)
            {
                list.Add(AssetbundleID.CHARACTER_SOUNDS(i));
                list.Add(AssetbundleID.CHARACTER_COMMON(i));
                list.Add(AssetbundleID.CHARACTER_LIVE2D(i));
            }
            return list.ToArray();
        }

        protected override IEnumerator PreInitialize()
        {
            return base.PreInitialize();
        }

        protected override IEnumerator Initialize()
        {
            // FindAll keeps master-data order, so columns are laid out in that order rather than
            // in the order of the id array.
            _masterList = MasterDataManager.Data.Hotoke.FindAll(a => Consts.THIRTEEN_HOTOKE_IDS.Contains(a.hotoke_id));
            GameObject prefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.TUTORIAL_CHARASELECT, "CharaSelectColumn");
            
            foreach (HotokeMaster master in _masterList)
            {
                var parts = new ColumnParts();
                // Each load yields one frame, so characters are prepared one after another before
                // their column is spawned.
                yield return parts.Load(master.hotoke_id);
                _partsList.Add(master.hotoke_id, parts);

                var column = Instantiate(prefab, _listParent);
                var selectIcon = column.GetComponent<TutorialCharacterSelectIcon>();
                selectIcon.Load(master);
                selectIcon.onCick += OnClickColumn;
            }
            // Shows the first id in the array by default; that id needs a master record, since
            // Select indexes _partsList directly.
            Select(Consts.THIRTEEN_HOTOKE_IDS[0]);

            _btnVoice.onClick.AddListener(OnClickVoice);
            _btnDecision.onClick.AddListener(OnClickDecision);

            _popupClose.onClick.AddListener(() =>
            {
                _popup.SetActive(false);
            });

            _popupCancel.onClick.AddListener(() =>
            {
                _popup.SetActive(false);
            });

            _popupDecision.onClick.AddListener(() =>
            {
                SendTutorialHotokeSelect();
            });
            // The popup stays hidden until the decision button opens it.
            _popup.SetActive(false);

            SoundManager.Play(SoundConfigure.GetCommonBgmId(BgmId.ID_00007_GACHA));
            yield return null;
        }

        void Select(int id)
        {
            // Clicking the column that is already selected keeps the current model instance
            // instead of rebuilding it.
            if (_selectId == id)
            {
                return;
            }

            _selectId = id;

            if (selectChar != null)
            {
                Destroy(selectChar);
                selectChar = null;
            }

            selectChar = Instantiate(_partsList[_selectId].live2d, _selectChara.gameObject.transform);
            // Layer 5 is Unity's built-in UI layer, applied here to every child of the model.
            ObjectExtension.SetLayerRecursively(selectChar, 5);
            selectChar.transform.localPosition = Vector3.zero;
            selectChar.transform.localScale = new Vector3(10, 10, 10);
            var sortOpt = selectChar.GetComponent<CubismRenderController>();
            sortOpt.SortingOrder = 1;

            _charaName.sprite = _partsList[_selectId].namePlate;
        }

        void OnClickColumn(int id)
        {
          Select(id);
        }

        void OnClickVoice()
        {
            // Stops any voice already playing, so repeated taps restart the line instead of
            // overlapping it.
            if (SoundManager.IsPlaying(SoundType.VOICE))
            {
                SoundManager.Stop(SoundType.VOICE);
            }
            
            SoundManager.Play(_partsList[_selectId].voiceId);
        }

        void OnClickDecision()
        {
            // The popup icon is refreshed on each open so it matches the current _selectId.
            _popupIcon.Load(_masterList.Find(a => a.hotoke_id == _selectId));
            _popup.SetActive(true);
        }

        private void SendTutorialHotokeSelect()
        {
            var request = new RequestTutorialHotoke() { flag = TUTORIAL_HOTOKE, hotoke_id = _selectId };
            Protocol_TutorialHotoke.Send(request, ReciveTutorialHotokeSelect, true);
        }

        private void ReciveTutorialHotokeSelect(ResponseCommon<ResponseTutorialHotoke> response)
        {
            // Updates the cached tutorial flags without another fetch; later tutorial scenes test
            // these cached bits with a bitwise AND.
            GameData.Instance.responseHomeFirst.user.tutorial |= TUTORIAL_HOTOKE;
            // The join scene reads the chosen id from this singleton after the scene change.
            SingletonObject<TutorialCharacterJoinData>.Instance.hotokeId = _selectId;
            SceneSystemManager.ChangeScene(SceneID.CHARACTERJOIN);
            
        }

        protected override void Release()
        {
            // Stops a voice started by the voice button so it does not carry into the next scene.
            SoundManager.Stop(SoundType.VOICE);
        }

        /// <summary>
        /// Per-character assets, taken from the bundles listed in GetRequiredAssetBundles.
        /// </summary>
        private class ColumnParts
        {
            public Sprite portraitL;
            public Sprite namePlate;
            public SoundID voiceId;
            public GameObject live2d;
            public IEnumerator Load(int id)
            {

                portraitL = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.CHARACTER_COMMON(id), "portrait_large");
                // The name plate asset name is the id padded to five digits, e.g. id 12 gives
                // "00012".
                namePlate = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.TUTORIAL_CHARASELECT, string.Format("{0:D5}", id));
                voiceId = SoundConfigure.GetCommonVoiceId(id, VoiceId.ID_07301_GACHA_NEW);
                // The prefab name uses the same padding, e.g. "00012_prefab".
                live2d = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.CHARACTER_LIVE2D(id), string.Format("{0:D5}_prefab", id));
                yield return null;
            }
        }
    }
}
