/*
 * Fades the speaker name plate of a novel scene out and back in when the speaker changes.
 * FadeEffect reads the current script command, or looks ahead to the next text command, and
 * compares its speaker with context.namePlate. It then chooses FadeOut, which may chain into
 * FadeIn, or a direct FadeIn. Each fade starts a LeanTween that changes only the alpha of
 * NovelManager.NamePlate and NameImage. The completion callbacks chain at most one hop and reset
 * the shared tweenId to 0 when the chain ends.
 */
using CalbeTia.NovelEngine;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia
{
	public static class NamePlate
	{
		// テキストフェード使用時間
		public const float FADE_TIME = 0.1f;

		/// <summary>
		/// Id of the most recently started fade tween; it is set back to 0 once a fade chain
		/// finishes.
		/// </summary>
		public static int tweenId = 0;

		/// <summary>
		/// テキストを透過させます
		/// </summary>
		public static void FadeOut(float fadeTime, string text, bool fadeIn)
		{
			// Alpha runs from 1 to 0; the plate text stays black and the image stays white, so
			// only transparency changes.
			tweenId = LeanTween.value(1.0f, 0.0f, fadeTime)
						.setOnUpdateRatio((float value, float raito) =>
						{
							var ncolor = new Color(1.0f, 1.0f, 1.0f, value);
							var bcolor = new Color(0f, 0f, 0f, value);

							NovelManager.NamePlate.color = bcolor;
							NovelManager.NameImage.color = ncolor;
						})
						.setOnComplete(()=>{
							// The old name is cleared only once it is fully transparent; the
							// chained FadeIn gets fadeOut false so the chain stops after one hop.
							SetNameText(string.Empty);
							if (fadeIn)
							{
								FadeIn(fadeTime, text, false);
							}
							else
							{
								tweenId = 0;
							}
						}).id;
		}

		/// <summary>
		/// テキストを透過させて表示する
		/// </summary>
		public static void FadeIn(float fadeTime, string text, bool fadeOut)
		{
			// Both colours are set to alpha 0 before the text is swapped, so the new name never
			// shows at full opacity before the tween begins.
			Color nameColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			Color nameBG    = new Color(0.0f, 0.0f, 0.0f, 0.0f);

			NovelManager.NamePlate.color = nameBG;
			NovelManager.NameImage.color = nameColor;

			SetNameText(text);
			tweenId = LeanTween.value(0.0f, 1.0f,  fadeTime)
						.setOnUpdateRatio((float value, float raito) =>
						{
							nameColor = new Color(1.0f, 1.0f, 1.0f, value);
							nameBG    = new Color(0.0f, 0.0f, 0.0f, value);
		
							NovelManager.NamePlate.color = nameBG;
							NovelManager.NameImage.color = nameColor;
						})
						.setOnComplete(()=>{
							if (fadeOut)
							{
								FadeOut(fadeTime, text, false);
							}
							else
							{
								tweenId = 0;
							}
						}).id;
		}

		/// <summary>
		/// 受け取った文字列がユーザー名かどうかを返す
		/// </summary>
		/// <returns>ユーザー名の場合はtrue</returns>
		public static bool IsUesrName(string s)
		{
			return s == "主人公" ? true : false;
		}

		private static void SetNameText(string text)
		{
			// An empty string is written directly and never goes through the user-name check.
			if (text == string.Empty)
			{
				NovelManager.NamePlate.text = text;
			}
			else
			{
				// ユーザー名の場合は何も表示しない
				if (IsUesrName(text))
				{
					NovelManager.NamePlate.text = string.Empty;
				}
				else
				{
					NovelManager.NamePlate.text = text;
				}
			}
		}

		/// <summary>
		/// SKIP does nothing, and FORWARD or REWIND run the fades with zero duration. For example,
		/// if the plate is showing "A" and the new line's speaker is "B", FadeOut("", ...) ends by
		/// calling FadeIn with "B". If the new speaker is empty, the plate only fades out. If the
		/// image is already at alpha 0, "B" fades in directly.
		/// </summary>
		public static void FadeEffect(NovelEngine.PlayMode mode, Context context)
        {
            float fadeTime = FADE_TIME;
			if (mode == NovelEngine.PlayMode.SKIP)
			{
				return;
			}

	        if (mode == NovelEngine.PlayMode.FORWARD || mode == NovelEngine.PlayMode.REWIND)
	        {
	            fadeTime = 0.0f;
	        }

			// フェードインするかを決定するフラグ
			bool fadeIn = false;
			bool fadeFlag = true;

            // fadeFlag records whether a name is currently visible; when NameImage is null it
            // stays true.
            if (NovelManager.NameImage != null)
            {
                if (NovelManager.NameImage.color.a == 0.0f)
                {
                    fadeFlag = false;
                }
            }


            string tempText = string.Empty;
            var cmd = context.scriptData[context.currentLine];
            if (cmd[0] == "テキスト" || cmd[0] == "ボイステキスト")
            {
				// The speaker is in column 1 of a text command and in column 4 of a voice text
				// command.
				string name = (cmd[0]  == "テキスト" ? cmd[1] : cmd[4]);
				// When the speaker is unchanged, no fade runs and context.namePlate is left as it
				// is.
				if (context.namePlate == name) return;
				if (name != string.Empty)
				{
					fadeIn = true;
				}
				tempText = name;

				context.namePlate = name;
            }
            else
            {
				// For a non-text command, the method looks ahead and fades out with empty text
				// when the next speaker differs. context.namePlate is not updated here, and
				// nothing happens if the plate is already hidden.
				cmd = GetNextTextCommand (context);
				if (cmd.Length == 0 || context.namePlate == (cmd[0]  == "テキスト" ? cmd[1] : cmd[4])) return;
            }
			if (fadeFlag)
			{
				FadeOut(fadeTime, tempText, fadeIn);
				return;
			}
			else if(fadeIn)
			{
				FadeIn(fadeTime, tempText, false);
				return;
			}
        }

		/// <summary>
		/// Scans forward from the line after the current one and returns an empty array when no
		/// text command remains.
		/// </summary>
		private static string[] GetNextTextCommand (Context context)
		{
			for (int i = context.currentLine + 1; i < context.totalLine; i++)
			{
				var cmd = context.scriptData[i];
				if (cmd[0] == "テキスト" || cmd[0] == "ボイステキスト")
				{
					return cmd;
				}
			}

			return new string[0];
		}
	}
}
