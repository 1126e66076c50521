/*
 * Relays Initialize to its view controller, which first sets up the base list controller and then
 * wires up the story memoir list view.
 */
using CalbeTia;
using CalbeTia.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class CharacterStoryMemoirListController : MonoBehaviour
    {
        public CharacterStoryMemoirListViewController characterStoryMemoirListViewController;

        public void Initialize()
        {
            characterStoryMemoirListViewController.Initialize();
        }
    }
}
