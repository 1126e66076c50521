/*
 * Fills one selectable column with a character's small portrait and name, and reports its
 * hotoke_id through onCick when the button is pressed.
 */
using CalbeTia;
using Brasatia.Common.Master;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Tutorial.CharaSelect
{
    public class TutorialCharacterSelectIcon : MonoBehaviour
    {
        HotokeMaster hotokeData;
        [SerializeField]
        private Text _name;
        [SerializeField]
        private Image _charaImage;
        [SerializeField]
        private Button _button;

        private Action<int> _onClick;
        public Action<int> onCick { get { return _onClick; } set { _onClick = value; } }

        public void Load(HotokeMaster master)
        {
            hotokeData = master;
            gameObject.SetActive(true);

            _charaImage.SetSpriteByAsset(AssetbundleID.CHARACTER_COMMON(master.hotoke_id), "portrait_small");
            _name.text = master.name;
            if (_button != null)
            {
                // Each Load call adds another listener, so loading the same icon twice reports the
                // id twice per click.
                _button.onClick.AddListener(() =>
                {
                    _onClick(master.hotoke_id);
                });
            }
        }
    }
}
