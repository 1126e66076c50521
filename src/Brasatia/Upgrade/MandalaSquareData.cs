/*
 * Pairs a square's master row, fixed after construction, with two mutable flags: whether it is
 * open and whether it can be opened now.
 */
using Brasatia.Common.Master;

namespace Brasatia.Upgrade
{
    public class MandalaSquareData
    {

        public MandalaSquareData(MandalaSquareMaster masterData, bool isOpen, bool isCanOpen)
        {
            this.MasterData = masterData;
            IsOpen = isOpen;
            IsCanOpen = isCanOpen;
        }

        public MandalaSquareMaster MasterData { get; private set; }
        /// <summary>
        /// Settable after construction so the view can update the state without recreating the
        /// object.
        /// </summary>
        public bool IsOpen { get; set; }
        public bool IsCanOpen { get; set; }


    }
}
