/*
 * Description popup that shows either the input explanation or the output explanation, as chosen
 * by SetUp. It emits the matching string result when that side's button is pressed.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using Brasatia.Common;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;


namespace Brasatia.Datalink
{
	public class ModelChangeDescriptionView : CommonPopup
	{
		/// <summary>
		/// String values that this popup emits through OnNext.
		/// </summary>
		public struct Result
		{
			public static readonly string INPUT = "input";

			public static readonly string OUTPUT = "output";
		}

		public GameObject inputDescriptionBase;

		public GameObject outputDescriptionBase;

		public Button inputButton;

		public Button outputButton;

		public Button backButton;

		public override void Initialize()
		{
			backButton.SetPlaySE(SeId.ID_00002_CANCEL);
			base.Initialize();
		}

		/// <summary>
		/// Exactly one of the two description bases is shown. When isInput is true, the input side
		/// is shown and inputButton is wired; when it is false, the output side is shown and
		/// outputButton is wired, and the other button gets no handler here.
		/// </summary>
		public void SetUp(bool isInput)
		{
			bool isID = !isInput;
			inputDescriptionBase.SetActive(isInput);

			if (isInput)
			{
				inputButton.SetPlaySE(SeId.ID_00001_CONFIRM);
				inputButton.onClick.AsObservable().Subscribe(_ => OnNext(Result.INPUT)).AddTo(this);
			}

			outputDescriptionBase.SetActive(isID);
			if (isID)
			{
				outputButton.SetPlaySE(SeId.ID_00001_CONFIRM);
				outputButton.onClick.AsObservable().Subscribe(_ => OnNext(Result.OUTPUT)).AddTo(this);
			}
		}
	}
}
