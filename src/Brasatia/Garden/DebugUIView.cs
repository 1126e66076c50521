/*
 * Debug-only panel for the garden scene: in a non-debug build it destroys its own GameObject in
 * Start before wiring anything. Otherwise Start finds a GardenController and binds buttons and
 * sliders to it, editing the shared placement coordinates on gc.model, spawning pawns, placing
 * furniture, cycling cell overlays and rescaling pawns and the camera. Update recalculates the FPS
 * and rewrites the FPS and coordinate labels every frame.
 */
using System.Collections;
using System.Collections.Generic;
using CalbeTia.MVC;
using Brasatia.Common.Master;
using Brasatia.Garden;
using UniRx;
using UnityEngine;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;
using Brasatia.Garden.Furniture;
using Slider = UnityEngine.UI.Slider;
using Text = UnityEngine.UI.Text;


namespace Brasatia.Garden
{
	public class DebugUIView : ViewBase
	{
		#region View members

		public Button addBathPawnButton;
		public Button addFurnitureButton;
		public Button addMovePawnButton;
		public Button addPawnButton;
		public Button addWallFurnitureButton;
		public Button aPITestButton;
		public Button minusPosXButton;
		public Button minusPosYButton;
		public Button plusPosXButton;
		public Button plusPosYButton;
		public Button showMovableCellButton;
		public Image cameraScaleUI;
		public Image fill;
		public Image fPSUI;
		public Image handle;
		public Image pawnPosSetUI;
		public Image pawnScaleUI;
		public Slider cameraScaleSlider;
		public Slider pawnScaleSlider;
		public Text currentCameraScaleText;
		public Text currentPawnScaleText;
		public Text fPSText;
		public Text textX;
		public Text textY;

		public Button debugUIButton;
		public GameObject debugUI;

		#endregion

		#region View event handlers

		#endregion

		#region View life cycle

		GardenController gc;

		protected override void Start()
		{
			base.Start();
			// Looked up once; every handler below dereferences gc, so a GardenController must
			// exist in the scene.
			gc = FindObjectOfType<GardenController>();
			if (!Debug.isDebugBuild)
			{
				Destroy(gameObject);
				return;
			}

		//debugのボタンが押されたら表示
			debugUIButton.onClick.AsObservable().Subscribe(_ => {
				debugUI.SetActive(!debugUI.activeSelf);
			});

		//ペット追加
			addPawnButton.onClick.AsObservable().Subscribe(_ => {
				gc.CreatePawn(gc.model.setPosX,gc.model.setPosY,1);
			});

		//X座標触れる数の増減
			plusPosXButton.onClick.AsObservable().Subscribe(_ => {
				// Each step moves the shared placement cell by one and calls UpdateCurrentPosCell
				// so the scene reflects it; the labels set here are also rewritten every frame by
				// Update.
				gc.model.setPosX = gc.model.setPosX +1;
				textX.text = $"PosX: {gc.model.setPosX}";
				gc.UpdateCurrentPosCell();
			});
			minusPosXButton.onClick.AsObservable().Subscribe(_ => {
				gc.model.setPosX = gc.model.setPosX -1;
				textX.text = $"PosX: {gc.model.setPosX}";
				gc.UpdateCurrentPosCell();
			});

		//Y座標(触れる値を変える)
			plusPosYButton.onClick.AsObservable().Subscribe(_ => {
				gc.model.setPosY = gc.model.setPosY +1;
				textY.text = $"PosY: {gc.model.setPosY}";
				gc.UpdateCurrentPosCell();
			});
			minusPosYButton.onClick.AsObservable().Subscribe(_ => {
				gc.model.setPosY = gc.model.setPosY -1;
				textY.text = $"PosY: {gc.model.setPosY}";
				gc.UpdateCurrentPosCell();

			});

		//APITestボタン
			aPITestButton.onClick.AsObservable().Subscribe(_ => {
				gc.gardenAPIManager.SendGardenRequest();
			});

		//お風呂にペット追加
			addBathPawnButton.onClick.AsObservable().Subscribe(_ => {
				gc.SetPawnInBath(1, 0);
			});

			addFurnitureButton.onClick.AsObservable().Subscribe(_ => {

				// Places at the current placement coordinates with a fixed furniture id, one for
				// the floor case and one for the wall case.
				gc.PlaceFurniture(gc.model.setPosX,gc.model.setPosY,19,FurnitureCategory1.FLOOR_FURNITURE);
			});

			addWallFurnitureButton.onClick.AsObservable().Subscribe(_ => {

				gc.PlaceFurniture(gc.model.setPosX,gc.model.setPosY,37,FurnitureCategory1.WALL_FURNITURE);
			});

			showMovableCellButton.onClick.AsObservable().Subscribe(_ =>{
				// Cycles showMovableCellType from 0 to 1 to 2 and back to 0: 1 shows the
				// movable-cell overlay, 2 shows the wall-settable overlay and 0 hides both; any
				// other value leaves everything unchanged.
				if(gc.showMovableCellType==0){
					gc.movableCellViewObject.SetActive(true);
					gc.settableWallCellViewObject.SetActive(false);
					gc.showMovableCellType=1;
				}else if(gc.showMovableCellType==1){
					gc.movableCellViewObject.SetActive(false);
					gc.settableWallCellViewObject.SetActive(true);
					gc.showMovableCellType=2;
				}else if(gc.showMovableCellType ==2){
					gc.movableCellViewObject.SetActive(false);
					gc.settableWallCellViewObject.SetActive(false);
					gc.showMovableCellType=0;
				}


			});

			pawnScaleSlider.onValueChanged.AsObservable().Subscribe(_ => {
				var currentScale = this.GetPawnScale();
				foreach (var petTransform in gc.pawns)
				{
					if (petTransform != null)
					{
						petTransform.localScale = Vector3.one * currentScale;
					}
				}
				currentPawnScaleText.text = $"Pawn Scale = x{currentScale:0.00}";
			});

			cameraScaleSlider.onValueChanged.AsObservable().Subscribe(_ => {
				var currentScale = this.GetCameraScale();
				gc.cameraModel.cameraSize = currentScale;
				currentCameraScaleText.text = $"Camera Scale = x{currentScale:0.00}";
			});


			addMovePawnButton.onClick.AsObservable().Subscribe(_ => {
				PawnMoveType[] types = {
					PawnMoveType.DUTY_COOKING,
					PawnMoveType.DUTY_CLEAN,
					PawnMoveType.DUTY_FARM,
				};

				// The integer Random.Range excludes its upper bound, so it yields 0, 1 or 2 and
				// can pick each of the three duty types.
				gc.SetPawnMove(1, types[Random.Range(0, 3)], 0f);
			});

	}

		void Update()
		{
			FPSCounter.CalcFPS();

			fPSText.text = $"FPS:" + FPSCounter.currentFPS;

			textY.text =$"PosY: {gc.model.setPosY}";
			textX.text =$"PosX: {gc.model.setPosX}";

		}

		/// <summary>
		/// Nothing to prepare; the coroutine only waits one frame.
		/// </summary>
		protected override IEnumerator Initialize()
		{
			yield return null;
		}

		protected override IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}

		protected override void Release()
		{
		}

		#endregion

		/// <summary>
		/// Linear mapping: slider value 0 gives 0.95 and value 2 gives 1.05.
		/// </summary>
		public float GetPawnScale()
		{
			return 0.95f + pawnScaleSlider.value * 0.05f;
		}

		/// <summary>
		/// Slider value 0 gives 0.5 and value 5 gives 1.0; the result is written straight to
		/// gc.cameraModel.cameraSize.
		/// </summary>
		public float GetCameraScale()
		{
			return 0.5f + cameraScaleSlider.value * 0.1f;
		}
	}
}
