/*
 * Provides UpperLimit, which the HOO window uses to test whether another item window has reached
 * its cap. The caps match the window view's private SelectMaxValue, so both must change together.
 */
namespace Brasatia.Formation
{
    public static class PurifyItemExtention
    {
        /// <summary>
        /// 水準器の内容物がダブらないように制限
        /// 上限値を保存
        /// </summary>
        public static bool UpperLimit(this PurifyItemWindowView view)
        {
            var SetMaxVelue = SelectMaxValue(view.thisID, view.itemCount);
            return view.useAmount.Value >= SetMaxVelue;
        }


        /// <summary>
        /// 水準器の内容物をIDの値から変える
        /// </summary>
        private static int SelectMaxValue(int itemID, int itemCount)
        {
            switch (itemID)
            {
                case Item.PurifyItemID.HOO:
                case Item.PurifyItemID.BYAKUDAN:
                    // For example, owning 0 gives a cap of 0 and owning 5 gives a cap of 1.
                    return itemCount == 0 ? itemCount : 1;
                default:
                    return itemCount;
            }
        }
    }
}
