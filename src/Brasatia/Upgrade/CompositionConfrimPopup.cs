/*
 * Popup built on CommonPopup that exposes two text labels, a material icon holder and current and
 * result currency texts, plus a Type enum of material or bill.
 */
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using Brasatia.Common;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Brasatia.Upgrade {
    public class CompositionConfrimPopup : CommonPopup {

        public enum Type {
            material,
            bill
        }
        public Text comfrimText1;
        public Text comfrimText2;
        public GameObject materialIconHolder;
        public Text currentCurrency;
        public Text resultCurrency;
    }
}
