/*
 * Shared album constants: the memoir back id and the prefab type codes.
 */
namespace Brasatia.Album
{
    public static class AlbumConsts
    {
        public static readonly string MemoirBackID = "00001";

        public enum PrefabType
        {
            Normal = 1,
            Battle = 2,
        }
    }
}
