/*
 * Keeps a local step counter for the sally tutorial and switches its stage and area panels as the
 * select and confirm buttons are clicked. Initialize resets the counter to NONE and shows only the
 * stage selection. After that, clicks alternate: select moves NONE to STAGE_SELECT and
 * STAGE_CONFRIM to AREA_SELECT. Confirm moves STAGE_SELECT to STAGE_CONFRIM and AREA_SELECT to
 * AREA_CONFRIM. A click at any other step does nothing.
 */
using System.Collections;
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Object;
using CalbeTia.Manager;
using Brasatia.Protocol.Quest.Sally;
using Brasatia.Quest;
using Brasatia.Common.Master;
using Brasatia.Protocol.Tutorial.Update;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;

namespace Brasatia.Tutorial
{
    /// <summary>
    /// Integer step values stored in TutorialThardSallyController's counter.
    /// </summary>
    public class ThardSallyProgress
    {
        public const int NONE        = 0;       // なし
        public const int STAGE_SELECT = 1;       // エリア選択中
        public const int STAGE_CONFRIM = 2;       // エリア確認
        public const int AREA_SELECT  = 3;       // クエスト選択中
        public const int AREA_CONFRIM = 4;       // クエスト確認
        public const int SALLY        = 5;       // 出陣中
    }

    public class TutorialThardSallyController : MonoBehaviour
    {
        /// <summary>
        /// Current step; it only moves through the click handlers or the public setter.
        /// </summary>
        private int _localProgress = ThardSallyProgress.NONE;

        [SerializeField] private GameObject _selectStage;
        [SerializeField] private GameObject _stateConfrim;
        [SerializeField] private GameObject _selectArea;
        [SerializeField] private GameObject _areaConfrim;
        [SerializeField] private GameObject _sally;

        public int localProgress
        {
            get { return _localProgress; }
            set { _localProgress = value; }
        }

        public bool visible
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public IEnumerator Initialize()
        {
            // 0 is the same as ThardSallyProgress.NONE.
            _localProgress = 0;
            _selectStage.SetActive(true);
            _stateConfrim.SetActive(false);
            _selectArea.SetActive(false);
            _areaConfrim.SetActive(false);
            yield return null;
        }

        public void OnClickSelect()
        {
            //縁起選択
            if (_localProgress == ThardSallyProgress.NONE) 
            {
                // Stage selection hides and its confirmation shows.
                _localProgress = ThardSallyProgress.STAGE_SELECT;
                _selectStage.SetActive(false);
                _stateConfrim.SetActive(true);
            }
            //クエスト出陣
            else if (_localProgress == ThardSallyProgress.STAGE_CONFRIM)
            {
                // The area list hides and its confirmation shows.
                _localProgress = ThardSallyProgress.AREA_SELECT;
                _selectArea.SetActive(false);
                _areaConfrim.SetActive(true);
            }
        }

        public void OnClickConfrim()
        {
			// Once SALLY is cleared, confirm clicks are ignored whatever the step.
			if (GameData.CheckClearTutorialFlag(Consts.TutorialProgress.SALLY))
			{
				return;
			}
            //エリア(縁起)確定
            if (_localProgress == ThardSallyProgress.STAGE_SELECT) 
            {
                _localProgress = ThardSallyProgress.STAGE_CONFRIM;
                _stateConfrim.SetActive(false);
                _selectArea.SetActive(true);
            }
            else if(_localProgress == ThardSallyProgress.AREA_SELECT) 
            {
                // Only the counter changes here; no panel is toggled.
                _localProgress = ThardSallyProgress.AREA_CONFRIM;
            }
            else if (_localProgress == ThardSallyProgress.AREA_CONFRIM)
            {
            }
        }


		/// <summary>
		/// Records SALLY as cleared locally; the response contents are not read.
		/// </summary>
		void ReceiveTutorialSally (ResponseCommon<ResponseTutorialUpdate> response)
		{
			//ローカルチュートリアルの番号を保存
			GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.SALLY);
		}

        void Start()
        {
        }

        void Update()
        {
        }
    }
}
