/*
 * A debug panel for Spine skeletons. Start collects every SkeletonAnimation in the scene and
 * caches the skin and animation names from primeSpine's skeleton data. OnGUI draws buttons that
 * re-run Pawn.Initialize on each collected skeleton, attach a logging handler to their animation
 * events, or apply a chosen skin or animation to all of them at once.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Spine.Unity;

namespace Brasatia
{
    public class SpineTester : MonoBehaviour
    {
        public string[] skinNameCache;
        public string[] animationNameCache;
        public SkeletonAnimation primeSpine;

        List<SkeletonAnimation> spines;
        public Vector2 scrollPosition;
        private void Start()
        {
            // The list is filled once, so skeletons created after Start get none of the button
            // actions.
            spines = new List<SkeletonAnimation>(FindObjectsOfType<SkeletonAnimation>());

            skinNameCache     = primeSpine.skeleton.data.Skins.Select(a => a.Name).ToArray();
            animationNameCache = primeSpine.skeleton.data.Animations.Select(a => a.Name).ToArray();
        }

        void OnGUI()
        {
            GUILayout.BeginVertical(GUI.skin.box);
            if( GUILayout.Button("SwapSkeletonData"))
            {
                // The third argument is false for assets whose name contains "special" and true
                // for all others.
                spines.ForEach(a => Pawn.Initialize(a, 8, a.SkeletonDataAsset.name.Contains("special") ? false : true, null, "UI"));
            }
            if( GUILayout.Button("BindEvent"))
            {
                // Each press adds one more handler, so after two presses every event is logged
                // twice.
                spines.ForEach(_ =>
                {
                    _.AnimationState.Event += (entry, data) =>
                    {
                        Debug.Log("name:" + _.name + " entry:" + entry.ToString() + " data:" + data.ToString());
                    };
                });
            }
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);
            GUILayout.Label("---SKIN---");
            foreach (var name in skinNameCache)
            {
                if (GUILayout.Button(name))
                {
                    // The names come only from primeSpine, and every collected skeleton gets the
                    // same name.
                    spines.ForEach(a => { a.skeleton.SetSkin(name); });
                }
            }

            GUILayout.Label("---ANIMATION---");
            foreach (var name in animationNameCache)
            {
                if (GUILayout.Button(name))
                {
                    spines.ForEach(a => { a.AnimationName = name; });
                }
            }
            GUILayout.EndVertical();
            GUILayout.EndScrollView();
        }
    }
}
