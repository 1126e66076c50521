/*
 * ScriptableObject asset holding an array of sprites, creatable from the Unity asset menu.
 */
namespace Brasatia
{
    using UnityEngine;
    using UnityEngine.UI;

    [CreateAssetMenu(menuName = "ScriptableObject/IndexedSpriteDefine")]
    public class IndexedSpriteDefine : ScriptableObject
    {
        public Sprite[] assets;
    }
}
