/*
 * Declares an empty garden pawn model class that has no members.
 */
namespace Brasatia.Garden
{
    public class GardenPawnModel
    {
    }
}
