/*
 * A static clipboard facade that picks one implementation on first use and keeps it. On Android it
 * calls a Java clipboard class, and on every other platform, the editor included, it uses
 * GUIUtility.systemCopyBuffer.
 */
using UnityEngine;

namespace Common.Util
{
	public class Clipboard
	{
		private static IBoard _board;
		private static IBoard board {
			get {
				if( _board == null )
				{
					if( Application.platform == RuntimePlatform.Android )
					{
						_board = new AndroidBoard();
					}
					else
					{
						_board = new EditorBoard();
					}
				}
				return _board;
			}
		}

		public static void SetText( string str )
		{
			Debug.Log("SetText");
			board.SetText( str );
		}

		public static string GetText()
        {
			return board.GetText();
        }
	}

	//以下はEditor、Android用の実装クラス
	class EditorBoard : IBoard {
		public void SetText( string str )
		{
			GUIUtility.systemCopyBuffer = str;
		}
		public string GetText()
        {
			return GUIUtility.systemCopyBuffer;
        }
	}

	class AndroidBoard : IBoard {
		/// <summary>
		/// The Java class is looked up once, when the board is created, and its static setText and
		/// getText methods do the copying.
		/// </summary>
		private AndroidJavaClass cb = new AndroidJavaClass("jp.ne.donuts.uniclipboard.Clipboard");
		public void SetText( string str )
		{
			Debug.Log("Set Text At AndroidBoard");
			cb.CallStatic( "setText", str );
		}
		public string GetText()
        {
			return cb.CallStatic<string>( "getText" );
        }
	}
}
