/*
 * Rewraps a UI Text string so that Japanese line-breaking rules hold, and returns it with every
 * line break written out. A TextGenerator lays the string out at a fixed box size, and three
 * passes each repeat Populate and a scan until they insert no more breaks. Characters that may not
 * start a line are pulled down together with the character before them, characters that may not
 * end a line are moved to the next line, and pairs of unsplittable characters are kept on one
 * line. Finally each laid-out line is cut from the string and the lines are joined with newlines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace CalbeTia.Text
{

	// 文章の分離不可禁則文字の設定
	// 必要に応じて書き足してください。
public class Hyphenation
	{
        static readonly char[] hyphenation_e = "([｛〔〈《「『【〘〖〝‘“\"｟«（".ToCharArray();                    // 行末禁則文字
        static readonly char[] hyphenation_h = ",，)）]}｝、〕〉》」』】〙〗〟’”｠»ゝゞーァィゥェォッャュョヮヵヶぁぃぅぇぉっゃゅょゎゕゖㇰㇱㇲㇳㇴㇵㇶㇷㇸㇹㇷ゚ㇺㇻㇼㇽㇾㇿ々〻‐゠–〜～?？!！‼⁇⁈⁉・:;/。\".".ToCharArray();    // 行頭禁則文字
        static readonly char[] hyphenation_separate = "-…‥".ToCharArray();//分割不可文字

        public static string TextChange(UnityEngine.UI.Text txt, string str)
        {
            var generator = new TextGenerator();
            var lep = true;

            // UIのＲｅｃtTransformのサイズ
            float width = txt.GetComponent<RectTransform>().sizeDelta.x;

            // 一旦、普通に描画させて、文章が横幅より長いせいで縦の高さが超える場合枠を拡張
            float height = generator.GetPreferredHeight(str, txt.GetGenerationSettings(txt.GetComponent<RectTransform>().sizeDelta));
            Debug.Log("width:" + width + " height:" + height);
            var sishanSizeDelta = new Vector2(width, height);
            // The layout box keeps the text's width and grows to the preferred height, with a
            // minimum height of 96.
            sishanSizeDelta.y = height > 96 ? height : 96;

            if (width==132)
            {
                sishanSizeDelta.x = 42;
                sishanSizeDelta.y = 495;
            }
            while (lep)
            {
                lep = false;

                // テキストの情報を作成
                generator.Populate(str, txt.GetGenerationSettings(sishanSizeDelta));

                //テキストのLine単位の情報を取得
                IList<UILineInfo> lines = generator.lines;

                
                // 行の先頭に行の先頭禁則文字があった場合、改行文字を前に挿入
                //最初の1行を1文字でもはみ出した所で止める前提なので、2行目からヒットする行だけ拾う
                for (var i = 1;i<lines.Count;i++)
                {
                    // When a line after the first starts with a forbidden head character, the
                    // break goes in before the preceding character so that character moves down
                    // with it. For example, "…あい" / "。" becomes "…あ" / "い。".
                    if ( lines[i].startCharIdx < str.Length && hyphenation_h.Contains( str[ lines[i].startCharIdx ] ) )
                    {
                    	// If the previous line already ended in an explicit newline, that newline
                    	// is removed and inserted one character earlier, so no blank line appears.
                    	if(str[lines[i].startCharIdx-1].ToString()=="\n"){
                    		str = str.Remove(lines[i].startCharIdx-1, 1);
                    		str = str.Insert(lines[i].startCharIdx-2, "\n");
							lep = true;
                            // Scanning restarts after every insertion because the line info no
                            // longer matches the changed string.
                            break;

                    	}else{
                        	str = str.Insert(lines[i].startCharIdx - 1, "\n");
                        	lep = true;
                        	break;
                    	}
                    }
                }
           }
            lep = true;


            // 行の末尾に行の末尾禁則文字があった場合、改行文字を後ろに挿入
            //最初の1行を1文字でもはみ出した所で止める前提なので、2行目からヒットする行だけ拾う
            while (lep)
            {
                lep = false;

                generator.Populate(str, txt.GetGenerationSettings(sishanSizeDelta));
                IList<UILineInfo> lines = generator.lines;
				//最初の1行を1文字でもはみ出した所で止める前提なので、2行目からヒットする行だけ拾う
                for (int i = 1; i < lines.Count; i++)
                {
                    // The last character of the previous line is a forbidden tail character, such
                    // as an opening bracket. The break is inserted at startCharIdx - 2, before the
                    // character preceding it, so both move to the next line.
                    if ( hyphenation_e.Contains( str[ lines[i].startCharIdx - 1 ] ) )
                    {
                        str = str.Insert(lines[i].startCharIdx - 2, "\n"); //改行
                        lep = true;
                        break;
                    }
                }
            }
            lep = true;


            // 分割不可文字が行をまたいで続く場合、その前に改行を挿入
            while (lep)
            {
                lep = false;

                generator.Populate(str, txt.GetGenerationSettings(sishanSizeDelta));
                IList<UILineInfo> lines = generator.lines;

                for (int i = 1; i < lines.Count; i++)
                {
                    // Looks at the last character before the line start, stepping back over an
                    // explicit newline to the character before it.
                    char check_str = str[lines[i].startCharIdx - 1];
                    int check_num = lines[i].startCharIdx - 1;
                    bool headDel = false;

                    if(check_str == '\n'){
                        headDel = true;
                        // 改行が連続していると見つからないのを回避
                        check_str = str[lines[i].startCharIdx - 2];
                        check_num -= 1;
                    }
                    if (hyphenation_separate.Contains(check_str))
                    {
                        // Only a split pair counts: the same unsplittable character must end the
                        // previous line and start this one, as in "……" wrapped as "…" / "…". Any
                        // newline between the two is removed and a break is inserted before the
                        // first half.
                        if(lines[i].startCharIdx < str.Length && check_str == str[lines[i].startCharIdx])
                        {
                            str = headDel ? str.Remove(lines[i].startCharIdx - 1, 1) : str;
                            str = str.Insert(check_num, "\n"); //改行
                            lep = true;
                            break;
                        }
                    }
                }
            }


            var asgStr = new List<string>();
            // Populate(str) の str を加工するので毎回呼び直してます。
            generator.Populate(str, txt.GetGenerationSettings(sishanSizeDelta));
            IList<UILineInfo> lines_a = generator.lines;
            for(int i = 0; i < lines_a.Count;i++){
            	// Each segment runs from one line's start to the next line's start, and the last
            	// segment runs to the end of the string. Trailing newlines are trimmed before
            	// joining, so wrapped and explicit breaks each become a single newline.
            	string tempStr = i + 1 >= lines_a.Count ? str.Substring(lines_a[i].startCharIdx) : str.Substring(lines_a[i].startCharIdx, lines_a[i + 1].startCharIdx - lines_a[i].startCharIdx);
                // 最終行は最終文字＋"\n"だと　最後の行が強制改行されて空白行挿入されてるっぽいので削除
                tempStr = tempStr.TrimEnd(new char[]{'\n'});
            	asgStr.Add(tempStr);
            }

            return string.Join("\n", asgStr.ToArray());
        }
	}
}
