/*
 * Plain data holder for one scenery entry's id, name, price and unit text.
 */
namespace Brasatia.Scenery
{
    public class SceneryData
    {
        public int id;

        public string name;

        public int price;

        public string unit;
    }
}
