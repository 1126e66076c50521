/*
 * Scrolls rows of building and road pieces along z in a loop and keeps their textures continuous
 * across each wrap. Update turns unscaled time into a 0..1 progress. UpdateBackground spaces every
 * piece of each SideBuildingParam by that progress and samples the row's curves for position,
 * scale, side width and tilt. When progress wraps, the left and right rows pass texture indices
 * one slot nearer, and the farthest slot draws a random texture. Start must build the
 * property-block cache before any texture is picked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;

namespace Brasatia.Battle {
    public class BattleBackgroundController : MonoBehaviour
    {
        /// <summary>
        /// Holds the front and side blocks built from one texture entry; a building's mpbIndex
        /// selects one of these pairs.
        /// </summary>
        [Serializable]
        public class BuiildingTexturePropertyBlock
        {
            public MaterialPropertyBlock front;
            public MaterialPropertyBlock side;
        }

        /// <summary>
        /// Settings and runtime state for one row. Curves are sampled at ToProgress output, so
        /// curve time 0 is the far end (z = depth) and 1 is the near end (z = 0).
        /// </summary>
        [Serializable]
        public class SideBuildingParam{
            public BattleSceneBuiling prefab;

            public int buildingCount;
            /// <summary>
            /// UpdateBackground reads buildings and morph by the same index, so they must be the
            /// same length; null morph entries are skipped.
            /// </summary>
            [HideInInspector]
            public BattleSceneBuiling[] buildings;
            [HideInInspector]
            public MeshMorpher[] morph;
            /// <summary>
            /// Not serialized, so it stays empty until CreateMPBCache runs in Start.
            /// </summary>
            [NonSerialized]
            public BuiildingTexturePropertyBlock[] texturePropertyBlocks;

            public Transform holder;
            public AnimationCurve positionX;
            public AnimationCurve positionY;
            public AnimationCurve scale;
            public AnimationCurve sideScaleX;
            public AnimationCurve tiltHorizontal;
            public AnimationCurve tiltVertical;
            public float weightSideScaleX = 0.6f;
        }

        public BattleBackgroundTextureData textureData;


        /// <summary>
        /// Total z span of a row; pieces sit between 0 and depth.
        /// </summary>
        float depth = 1f;

        /// <summary>
        /// Update overwrites this every frame, so the slider only has an effect through OnValidate
        /// while not playing.
        /// </summary>
        [Range(0f, 1f)]
        public float progress;
        [Range(-5f, 20f)]
        public float speed = 1f;
        public SideBuildingParam leftBuildingParams;
        public SideBuildingParam rightBuildingParams;
        public SideBuildingParam roadParams;

        public float weightRoadTilt = 0.12f;
        public float weightRoadScale = -1.7f;
        public float roadTrapezoidRate = 0.6f;


        public void AutoAdjustEntityParameter(){
            AutoAdjustSideEntityParameter(leftBuildingParams);
            AutoAdjustSideEntityParameter(rightBuildingParams);
            AutoAdjustRoadEntityParameter(roadParams);
        }

        /// <summary>
        /// Rebuilds sideScaleX with a key at each slot boundary i/N for i = 0..N: the change in
        /// positionX over the previous slot, divided by scale there and weighted. With N = 4 and i
        /// = 2, the key at 0.5 uses positionX(0.5) - positionX(0.25). At i = 0 the earlier point is
        /// -1/N, so that key depends on how positionX evaluates before its first key. Assumes
        /// buildingCount is above zero.
        /// </summary>
        void AutoAdjustSideEntityParameter(SideBuildingParam p){
            p.sideScaleX.RemoveAllKey();
            for (int i = 0; i <= p.buildingCount; i++)
            {
                float before = 1.0f / p.buildingCount * (i - 1);
                float now = 1.0f / p.buildingCount * (i - 0);
                float value = (p.positionX.Evaluate(now) - p.positionX.Evaluate(before)) / p.scale.Evaluate(now) * p.weightSideScaleX;

                p.sideScaleX.AddKey(now, value);
            }
        }

        /// <summary>
        /// Rebuilds scale, tiltHorizontal and sideScaleX for the road; tiltVertical and both
        /// position curves are left as they are. scale is built first because the second pass reads
        /// it.
        /// </summary>
        void AutoAdjustRoadEntityParameter(SideBuildingParam p)
        {
            p.scale.RemoveAllKey();
            p.tiltHorizontal.RemoveAllKey();
            p.sideScaleX.RemoveAllKey();

            for (int i = 0; i <= p.buildingCount; i++)
            {
                float before = 1.0f / p.buildingCount * (i - 1);
                float now = 1.0f / p.buildingCount * (i - 0);
                // weightRoadScale defaults to a negative value, so where positionY falls toward
                // the near end, the scale keys come out positive.
                float scaleDiff = (p.positionY.Evaluate(now) - p.positionY.Evaluate(before)) * weightRoadScale;
                p.scale.AddKey(now, scaleDiff);
            }

            // Extra key one slot before 0, holding scale(0) minus scale(1/N), so the second pass
            // has a key at its i = 0 earlier point.
            p.scale.AddKey(1.0f / p.buildingCount * -1, p.scale.Evaluate(0f) - p.scale.Evaluate(1.0f / p.buildingCount));

            for (int i = 0; i <= p.buildingCount; i++)
            {
                float before = 1.0f / p.buildingCount * (i - 1);
                float now = 1.0f / p.buildingCount * (i - 0);

                // Max holds the divisor at 0.1 or more, so a flat or shrinking scale step cannot
                // divide by zero or flip the sign. With rate and weight both 0.6, a step of 0.05
                // gives 0.6 / 0.1 * 0.6 = 3.6, which is then multiplied by scale(now).
                float valueSideScale = (roadTrapezoidRate) / Mathf.Max(0.1f, p.scale.Evaluate(now) - p.scale.Evaluate(before)) * p.weightSideScaleX;
                p.sideScaleX.AddKey( now, p.scale.Evaluate(now) * valueSideScale );

                float valueHorizontal = (p.positionX.Evaluate(now) - p.positionX.Evaluate(before)) * -weightRoadTilt;
                p.tiltHorizontal.AddKey(now, valueHorizontal / p.scale.Evaluate(now));
            }
        }

        /// <summary>
        /// Maps z to curve time: with depth 1, z = 0.375 gives 0.625, z = 0 gives 1 and z = depth
        /// gives 0.
        /// </summary>
        float ToProgress(float z){
            return 1f - z / depth;
        }


        /// <summary>
        /// Runs in the editor when inspector values change, so hand edits to the generated curves
        /// are replaced each time.
        /// </summary>
        void OnValidate()
        {
            AutoAdjustEntityParameter();
            UpdateBackground(true);
        }

        /// <summary>
        /// Only the left and right rows get property blocks; the road is not textured here and is
        /// also left out of OnLoop.
        /// </summary>
        void Start(){
            CreateMPBCache(leftBuildingParams, textureData.left);
            CreateMPBCache(rightBuildingParams, textureData.right);

            RandomizeBuildingTexture(leftBuildingParams);
            RandomizeBuildingTexture(rightBuildingParams);
        }

        /// <summary>
        /// Each entry of t yields one block pair with _MainTex set. mpbIndex stores positions in
        /// this array, and SetRandomMPB needs at least one entry.
        /// </summary>
        public void CreateMPBCache(SideBuildingParam p, BattleBackgroundTextureData.BuildingTextures[] t){
            p.texturePropertyBlocks = new BuiildingTexturePropertyBlock[t.Length];
            for (int i = 0; i < t.Length; i++)
            {
                p.texturePropertyBlocks[i] = new BuiildingTexturePropertyBlock();

                p.texturePropertyBlocks[i].front = new MaterialPropertyBlock();
                p.texturePropertyBlocks[i].front.SetTexture("_MainTex", t[i].front);

                p.texturePropertyBlocks[i].side = new MaterialPropertyBlock();
                p.texturePropertyBlocks[i].side.SetTexture("_MainTex", t[i].side);
            }
        }
        
        void Update()
        {
            // Progress comes from unscaled time, so the backdrop keeps moving while Time.timeScale
            // is zero; a jump against the direction of speed means one loop has wrapped.
            float last = progress;
            progress = Mathf.Repeat(Time.unscaledTime * speed, 1f);
            // With speed 1, last 0.98 and progress 0.01, the test holds and OnLoop runs once. With
            // speed 0, progress stays 0 and no loop fires.
            if (speed >= 0f ? progress < last : progress > last)
            {
                OnLoop();
            }
            UpdateBackground();
        }

        void OnLoop(){
            OnLoop(leftBuildingParams);
            OnLoop(rightBuildingParams);
        }

        /// <summary>
        /// At a wrap, piece i's z jumps from i/N back to (i + 1)/N, where piece i + 1 just was, so
        /// it takes that piece's texture. Going upward reads i + 1 before it is overwritten. The
        /// last piece lands at z = depth and gets a random texture.
        /// </summary>
        void OnLoop(SideBuildingParam p)
        {
            for (int i = 0; i < p.buildings.Length - 1; i++)
            {
                MoveMPB(p, i);
            }
            SetRandomMPB(p, p.buildings.Length - 1);
        }
        
        void MoveMPB(SideBuildingParam p, int idx)
        {
            SetMPB(p, idx, p.buildings[idx + 1].mpbIndex);
        }

        void SetRandomMPB(SideBuildingParam p, int idx)
        {
            SetMPB(p, idx, UnityEngine.Random.Range(0, p.texturePropertyBlocks.Length));
        }

        /// <summary>
        /// Sizes each image from its texture at 100 pixels per unit; for example, a 256 x 512
        /// texture gives a scale of 2.56 x 5.12.
        /// </summary>
        public void SetMPB(SideBuildingParam p, int idx, int mpbIndex)
        {
            p.buildings[idx].frontImage.SetPropertyBlock(p.texturePropertyBlocks[mpbIndex].front);
            p.buildings[idx].sideImage.SetPropertyBlock(p.texturePropertyBlocks[mpbIndex].side);
            p.buildings[idx].mpbIndex = mpbIndex;
           
            Texture frontTex = p.texturePropertyBlocks[mpbIndex].front.GetTexture("_MainTex");
            Texture sideTex = p.texturePropertyBlocks[mpbIndex].side.GetTexture("_MainTex");

            p.buildings[idx].frontImage.transform.localScale = new Vector3(frontTex.width / 100f, frontTex.height / 100f, 1f);
            p.buildings[idx].sideImage.transform.localScale = new Vector3(sideTex.width / 100f, sideTex.height / 100f, 1f);
            
            Vector3 size = p.buildings[idx].frontImage.transform.localScale;
            Vector3 sideSize = p.buildings[idx].sideImage.transform.localScale;
            // A reference comparison picks the mirror. On the left row the front image shifts half
            // its width toward negative x and the side image toward positive x, and the right row
            // does the reverse. Both images rise by half their height.
            bool isLeft = p == leftBuildingParams;
            p.buildings[idx].frontImage.transform.localPosition = new Vector3(size.x / (isLeft ? -2f : 2f), size.y / 2, 0f);
            p.buildings[idx].sideImage.transform.localPosition = new Vector3(sideSize.x / (isLeft ? 2f : -2f), sideSize.y / 2, 0f);
        }
        
        public void UpdateBackground(bool byOnValidate = false)
        {
            UpdateBackground(leftBuildingParams, byOnValidate);
            UpdateBackground(rightBuildingParams, byOnValidate);
            UpdateBackground(roadParams, byOnValidate);
        }

        /// <summary>
        /// Slot i gets z = depth / N * (i + 1 - progress), which lies in (i/N, (i+1)/N] while
        /// progress is in [0,1). With N = 4 and progress 0.5, slot 1 sits at z = 0.375 and samples
        /// its curves at 0.625.
        /// </summary>
        void UpdateBackground(SideBuildingParam param, bool byOnValidate = false)
        {
            for (int i = 0; i < param.buildings.Length; i++)
            {
                float z = depth / param.buildings.Length * (i + 1 - progress);
                var t = param.buildings[i].transform;
                var z0to1 = ToProgress(z);

                t.localPosition = new Vector3(
                    param.positionX.Evaluate(z0to1),
                    param.positionY.Evaluate(z0to1),
                    z
                );
                t.localScale = Vector3.one * param.scale.Evaluate(z0to1);

                if (param.buildings[i].side != null)
                {
                    param.buildings[i].side.transform.localScale = new Vector2(param.sideScaleX.Evaluate(z0to1), 1);
                }

                if (param.morph[i] != null)
                {
                    param.morph[i].horizontalTiltOffset = param.tiltHorizontal.Evaluate(z0to1);
                    param.morph[i].verticalTiltOffset = param.tiltVertical.Evaluate(z0to1);
                    param.morph[i].UpdateVerts(byOnValidate);
                }
            }
        }

        public void RandomizeBuildingTexture(SideBuildingParam p){
            for (int i = 0; i < p.buildings.Length; i++)
            {
                SetRandomMPB(p, i);
            }
        }

        /// <summary>
        /// Copies only the front image's block; the side image and the mpbIndex of to are left
        /// unchanged.
        /// </summary>
        void MigrateBuildingTexture( BattleSceneBuiling from, BattleSceneBuiling to){
            MaterialPropertyBlock mpb = new MaterialPropertyBlock();
            from.frontImage.GetPropertyBlock(mpb);
            to.frontImage.SetPropertyBlock(mpb);
        }
    }
}
