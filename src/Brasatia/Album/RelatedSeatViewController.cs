/*
 * Concrete seat list controller that only forwards to the base: SetIcon calls UpdateIcon with the
 * given list, and SelectIcon calls the empty base handler, so tapping a seat here has no effect.
 */
using CalbeTia.Manager;
using UniRx;
using UnityEngine;

namespace Brasatia.Album
{
    public class RelatedSeatViewController : RelatedSeatViewControllerBase<RelatedSeatView>
    {
        public override void Initialize()
        {
            base.Initialize();
            listView.Initialize();
        }

        /// Icon押下時アクション
        protected override void SelectIcon(Brasatia.Common.Master.SeatMaster seatData)
        {
            base.SelectIcon(seatData);
        }

        public override void UpdateIcon(System.Collections.Generic.List<Brasatia.Common.Master.SeatMaster> list)
        {
            base.UpdateIcon(list);
        }

        /// リストビューのソート
        public void SetIcon(System.Collections.Generic.List<Brasatia.Common.Master.SeatMaster> list)
        {
            UpdateIcon(list);
        }
    }
}
