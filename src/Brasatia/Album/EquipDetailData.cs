/*
 * Plain data holder for an equipment's id and display texts, with no behavior.
 */
namespace Brasatia.Album
{
    public class EquipDetailData
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string onlyName { get; set; }
        public string artist { get; set; }
    }
}
