using CalbeTia;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ボタンのSE設定
/// </summary>
public static class ButtonExtension
{
	/// <summary>
	/// Plays the SE on every click that the button accepts.
	/// </summary>
	public static void SetPlaySE(this Button button, SeId seId)
	{
		button.onClick.AddListener(() => SoundConfigure.Play(seId));
	}

	/// <summary>
	/// Plays the SE when the toggle is clicked while it can be used.
	/// </summary>
	public static void SetPlaySE(this Toggle toggle, SeId seId)
	{
		toggle.OnPointerClickAsObservable()
			.Where(_ => toggle.interactable)
			.Subscribe(_ => SoundConfigure.Play(seId))
			.AddTo(toggle);
	}

	/// <summary>
	/// Plays the SE when the image is clicked (images used as tap areas).
	/// </summary>
	public static void SetPlaySE(this Image image, SeId seId)
	{
		image.OnPointerClickAsObservable()
			.Subscribe(_ => SoundConfigure.Play(seId))
			.AddTo(image);
	}
}
