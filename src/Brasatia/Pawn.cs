/*
 * Static helpers that create and configure Spine SkeletonAnimation characters for a hotoke id.
 * Create instantiates a prefab that is loaded once from Resources. Initialize then loads that
 * character's normal or special skeleton from an asset bundle and sets a starting skin and
 * animation. Skin and animation names come from enum member names through ToString, so renaming a
 * member changes the Spine name looked up. The extension methods switch skin, animation or duty
 * animation on a pawn that already exists.
 */
using UnityEngine;
using System.Linq;
using CalbeTia;
using Spine;
using Spine.Unity;
using System;
using Object = UnityEngine.Object;

namespace Brasatia
{
    public static class Pawn
    {
        public enum SkinNameDefines
        {
            _00_naked_,
            _01_nomal_,
        }

        public enum SkinNameSuffix
        {
            left,
            right
        }

        public enum AnimationNameDefines
        {
            bath_after,
            bath_before,
            bath_idle_1,
            bath_idle_2,
            bath_in,
            bath_mov,
            bath_out,
            hatake01,
            hatake02,
            hatake03,
            hatake04,
            hatake01_walk,
            hatake02_walk,
            hatake03_walk,
            hatake04_walk,
            pick_1,
            pick_2,
            pick_3,
            pick_idle_1,
            pick_idle_2,
            pick_idle_3,
            pick_release_1,
            pick_release_2,
            ryouri01,
            ryouri02,
            ryouri03,
            ryouri04,
            ryouri01_walk,
            ryouri02_walk,
            ryouri03_walk,
            ryouri04_walk,
            souji01,
            souji02,
            souji03,
            souji04,
            souji01_walk,
            souji02_walk,
            souji03_walk,
            souji04_walk,
            stay,
            tap,
            walk,
        }

        public enum DutyType
        {
            clean,
            cook,
            farm,
        }

        /// <summary>
        /// Filled on the first Create call and reused for every later pawn.
        /// </summary>
        static SkeletonAnimation pawnPrefab = null;

        const string SKELETON_DATA_NAME = "skeleton";
        const string SKELETON_SPECIAL_DATA_NAME = "skeleton_special";
        const string COMMON_PAWN_PREFAB_NAME = "CommonPawn";
        const string SPECIAL_VOICE_EVENT = "voice1";

        public static void LoadCommonAtlas()
        {
            AssetBundleManager.LoadAsset<Object>(AssetbundleID.COMMON_PAWN, "common_Atlas");
        }
        
        public static SkeletonAnimation Create(int hotokeId, bool isSpecial = false, string layerName = "Default")
        {
            if (pawnPrefab == null)
            {
                pawnPrefab = ((GameObject)Resources.Load(COMMON_PAWN_PREFAB_NAME)).GetComponent<SkeletonAnimation>();
            }
            var pawn = Object.Instantiate(pawnPrefab);
            Initialize(pawn, hotokeId, isSpecial, layerName: layerName);
            return pawn;
        }

        public static bool IsSpecialSkeleton(this SkeletonAnimation pawn)
        {
            return pawn.skeletonDataAsset != null && pawn.skeletonDataAsset.name == SKELETON_SPECIAL_DATA_NAME;
        }

        public static float GetCurrentAnimationDuration(this SkeletonAnimation pawn)
        {
            // Single throws unless exactly one animation in the skeleton data matches the current
            // AnimationName.
            return pawn.skeleton.Data.Animations.Single(a => a.name == pawn.AnimationName).Duration;
        }

        /// <summary>
        /// Returns false after logging when the asset load throws, and leaves the pawn unchanged.
        /// The layer is set before the same-asset check, so reinitializing with the asset already
        /// in use only changes the layer. In that case the skin, the animation and any
        /// specialAction handler are left as they were.
        /// </summary>
        public static bool Initialize(SkeletonAnimation pawn, int hotokeId, bool isSpecial = false, Action specialAction = null, string layerName = "Default")
        {
            var skeletonAsset = isSpecial ? SKELETON_SPECIAL_DATA_NAME : SKELETON_DATA_NAME;
            SkeletonDataAsset asset;
            try
            {
                asset = AssetBundleManager.LoadAsset<SkeletonDataAsset>(AssetbundleID.CHARACTER_PAWN(hotokeId), skeletonAsset);
            }
            catch (Exception)
            {
                Debug.LogWarning("no skeleton data. hotokeId=" + hotokeId + " isSpecial=" + isSpecial);
                return false;
            }
            pawn.gameObject.layer = LayerMask.NameToLayer(layerName);
            if (pawn.skeletonDataAsset == asset)
            {
                return true;
            }
            pawn.skeletonDataAsset = asset;
            pawn.Initialize(true);
            if (isSpecial)
            {
                if (specialAction != null)
                {
                    // Every reinitialization with a new special asset adds another handler, which
                    // runs specialAction on each Spine event named voice1.
                    pawn.state.Event += (TrackEntry trackEntry, Spine.Event e) =>
                    {
                        if (e.Data.name == SPECIAL_VOICE_EVENT)
                        {
                            specialAction();
                        }
                    };
                }
                SetSpecialAnimation(pawn);
            }
            else
            {
                SetPawnSkin(pawn, SkinNameDefines._01_nomal_, SkinNameSuffix.right);
                SetPawnAnimation(pawn, AnimationNameDefines.stay);
            }
            return true;
        }

        public static void SetPawnSkin(this SkeletonAnimation pawn, SkinNameDefines skinName, SkinNameSuffix? suffixName = null)
        {
            // The skin name is the enum name with its leading underscores trimmed, followed by the
            // suffix. For example, _01_nomal_ with right becomes "01_nomal_right", and with no
            // suffix it becomes "01_nomal_".
            var suffix = suffixName == null ? string.Empty : suffixName.ToString();
            pawn.skeleton.SetSkin(skinName.ToString().TrimStart('_') + suffix);
            // Resets the slots and reapplies the current animation so the new skin is shown right
            // away.
            pawn.skeleton.SetSlotsToSetupPose();
            pawn.AnimationState.Apply(pawn.skeleton);
        }

        public static void SetPawnAnimation(this SkeletonAnimation pawn, AnimationNameDefines animationNameDefine)
        {
            pawn.AnimationName = animationNameDefine.ToString();
        }

        /// <summary>
        /// The pattern id is padded to two digits, so clean with pattern 3 while walking gives
        /// "souji03_walk". Values from 100 up give three digits.
        /// </summary>
        public static void SetDutyAnimation(this SkeletonAnimation pawn, DutyType dutyType, int patternId, bool isWalking)
        {
            string animationName = null;

            switch (dutyType)
            {
                case DutyType.clean:
                    animationName = "souji" + patternId.ToString("00");
                    break;

                case DutyType.cook:
                    animationName = "ryouri" + patternId.ToString("00");
                    break;

                case DutyType.farm:
                    animationName = "hatake" + patternId.ToString("00");
                    break;
            }

            pawn.AnimationName = animationName + (isWalking ? "_walk" : string.Empty);
        }

        /// <summary>
        /// The special skeleton data must hold at least two skins and one animation. The second
        /// skin and the first animation are applied, whatever their names.
        /// </summary>
        static void SetSpecialAnimation(this SkeletonAnimation pawn)
        {
            pawn.skeleton.SetSkin(pawn.skeleton.Data.Skins.Items[1]);
            pawn.AnimationName = pawn.skeleton.data.Animations.Items[0].name;
            pawn.skeleton.SetSlotsToSetupPose();
            pawn.AnimationState.Apply(pawn.skeleton);
        }
    }
}
