/*
 * Seat-specific sort menu that adds nothing to SortMenu.
 */
namespace Brasatia.Common
{
    public class SeatSortMenu : SortMenu
    {
        public SeatSortMenu()
        {
        }
    }
}
