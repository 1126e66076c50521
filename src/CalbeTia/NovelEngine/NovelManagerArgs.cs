/*
 * Bundles everything a novel manager needs to play one scenario: character, story and scenario
 * ids, the scenario rows, the UI objects to draw into, and callbacks to the host screen for
 * branching, name entry and completion. Because it is a struct, copying it copies the references,
 * not the lists or objects, so every copy shares the same scenario rows and GameObjects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Live2D.Cubism.Rendering;
using CalbeTia.NovelEngine.Data;
using CalbeTia.Sound;
using CalbeTia.NovelEngine.Command;

namespace CalbeTia.NovelEngine
{
    // ノベルマネージャーに受け渡すための情報
    public struct NovelManagerArgs
    {
        public int charId;
        public int storyId;
        public int scenarioId;
        /// <summary>
        /// Nullable, so a caller can leave the Live2D sorting mode unset instead of supplying a
        /// default enum value.
        /// </summary>
        public CubismSortingMode? live2dSortingMode;
        public List<SoundType> ignoreStopSoundType; //常設再生対象の音声フラグ
        public List<string[]> scenarioData;
        public EventHandler onPlayComplete;
        public EventHandler onStopAutoPlay;
        public Action<string, string[], string[]> showBranchMenu;
        public Action hideBranchMenu;
        public Action<bool> showUIFrame;
        public Action showNameScreen;
        public Func<string[], bool> checkNameValidate;
        public Action hideNameScreen;
        public CharacterSlotData userData;
        public GameObject[] parentCanvas;
        public GameObject parentListCanvas;
        public RectTransform parentContentTransform;
        public GameObject nameBakground;
        public GameObject scenarioMask;
        public UnityEngine.UI.Text namePlate;
        public UnityEngine.UI.Text messageBox;
        public GameObject dialogIdle;
        public Dictionary<string, Action<string[]>> restoreMethod;
    };
}
