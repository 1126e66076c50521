/*
 * Shows the album detail page for one seat, with its alias, name, rarity stars, skill description
 * and an enlarged icon, all read from the seat master row. SetView fills these, wires the zoom and
 * back buttons, and makes both canvases render through the main camera with the UI canvas sorted
 * above the character canvas. Back fades the scene out, stops voice playback, runs EndAction and
 * destroys this object. Zoom opens a SeatZoomView for the same master row.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Sound;
using Brasatia.Common.Master;
using Brasatia.Protocol.Album;
using Brasatia.Protocol.Album.Get;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{

    /// <summary>
    /// Pairs a seat's album response with its master row. The list controllers use seat to test
    /// ownership and master to display the seat.
    /// </summary>
    public class AlbumSeatData
    {
        public ResponseAlbumGetSeat seat;
        public SeatMaster master;
        public AlbumSeatData(ResponseAlbumGetSeat seat, SeatMaster master)
        {
            this.seat = seat;
            this.master = master;
        }
    }

    public class SeatAlbumView : MonoBehaviour
    {
        [SerializeField]
        Text Alias;
        [SerializeField]
        Text Name;
        [SerializeField]
        GameObject OnlyMark;
        [SerializeField]
        List<Image> RarityImages;
        [SerializeField]
        Text Description;
        [SerializeField]
        UnityEngine.UI.Button ZoomViewButton;
        [SerializeField]
        UnityEngine.UI.Button BackButton;
        [SerializeField]
        Transform IconAnchor;
        [SerializeField]
        AlbumSeatIcon AlbumSeatIconPref;
        [SerializeField]
        SeatZoomView SeatZoomViewPref;
        [SerializeField]
        Canvas CharaCanvas;
        [SerializeField]
        Canvas UICanvas;
        private SeatMaster data;

        public System.Action EndAction;

        /// <summary>
        /// Does no setup and yields a single frame, so callers can wait on it.
        /// </summary>
        public IEnumerator Initialize()
        {
            
            yield return null;
        }

        public IEnumerator SetView(int id)
        {
            // First throws if no master row has this seat_id, so id must come from the seat master
            // data.
            var master = MasterDataManager.Data.Seat.First(a => a.seat_id == id);
            data = master;
            Alias.text = master.alias;
            Name.text = master.name;
            // The mark shows only when hotoke_id is non-zero.
            if(master.hotoke_id == 0)
            {
                OnlyMark.SetActive(false);
            }
            else
            {
                OnlyMark.SetActive(true);
            }

            SetRarityImage(master.rarity);

            SkillData s = new SkillData(master.skill_id);
            Description.text = s.Description;

            // Listeners are added, not replaced, so a second SetView call on the same instance
            // would fire each handler twice.
            ZoomViewButton.onClick.AddListener(OnZoomViewButtonClicked);
            BackButton.onClick.AddListener(OnBackButtonClicked);

            // Sorting order 4 above 3 keeps the UI canvas drawn over the character canvas.
            CharaCanvas.sortingOrder = 3;
            CharaCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            CharaCanvas.worldCamera = CameraSystemManager.Instance.mainCamera;
            UICanvas.sortingOrder = 4;
            UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
            UICanvas.worldCamera = CameraSystemManager.Instance.mainCamera;
            AlbumSeatIcon icon = Instantiate(AlbumSeatIconPref, IconAnchor);
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = Vector3.one;
            icon.Load(master, true);
            icon.GetComponent<RectTransform>().sizeDelta = new Vector2(206f, 206f);
            yield return null;
        }

        private void SetRarityImage(int rarity)
        {
            RarityImages.ForEach(delegate (Image a)
            {
                a.gameObject.SetActive(false);
            });
            // At most five stars are lit: rarity 7 lights the first five and rarity 0 lights none.
            // RarityImages needs at least five entries.
            if (rarity >= 5)
            {
                rarity = 5;
            }
            for (int i = 0; i < rarity; i++)
            {
                RarityImages[i].gameObject.SetActive(true);
            }
        }

        private void OnBackButtonClicked()
        {
            // Teardown waits until the fade-out finishes, so the page is removed while the screen
            // is covered. EndAction then lets the opener restore the header and fade back in.
            Observable.FromCoroutine(() => SceneSystemManager.TransitionSceneFadeOut(0.1f), false).Subscribe(delegate
            {
                SoundManager.Stop(SoundType.VOICE);
                if (EndAction != null)
                {
                    EndAction();
                }
                DestroyImmediate(gameObject);
            });
        }

        private void OnZoomViewButtonClicked()
        {
            ShowSeatZoomView();
        }

        private void ShowSeatZoomView()
        {
            SeatZoomView seatZoomView = Instantiate(SeatZoomViewPref);
            seatZoomView.transform.localPosition = Vector3.zero;
            seatZoomView.transform.localScale = Vector3.one;
            HeaderManager.SetFrontUI(seatZoomView.gameObject);
            // The coroutine runs on this view, so it stops if this view is destroyed before the
            // zoom view finishes loading.
            StartCoroutine(seatZoomView.SetView(data));
        }
    }
}

public class SeatDetailData : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
