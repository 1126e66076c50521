/*
 * Shared UI references for album list screens; iconBuffer tracks the created list entries for
 * reuse or clearing.
 */
using CalbeTia;
using Brasatia.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class ListViewBase<T> : MonoBehaviour
    {
        public T iconPref;
        public GameObject iconHolder;
        public Text numText;
        public Button returnButton;
        public SortButtonGroup sortButton;
        public Toggle emptyToggle;
        public Text titleText;
        public Text date;
        public Image charaImage;
        public List<T> iconBuffer = new List<T>();

        public Action ReturnAction;

        /// <summary>
        /// Plays the cancel sound and then invokes ReturnAction if a handler is set; subclasses may
        /// add steps after calling this.
        /// </summary>
        public virtual void OnReturnButtonClicked()
        {
            SoundConfigure.Play(SeId.ID_00002_CANCEL);
            ReturnAction?.Invoke();
        }
        
    }
}
