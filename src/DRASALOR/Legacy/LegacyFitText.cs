/*
 * Extends UI Text so that a line does not begin with punctuation. After each mesh rebuild a
 * coroutine scans the generated lines. At the first line that starts with punctuation not right
 * after a newline, it inserts a newline earlier, so the preceding character moves down with the
 * mark. Assigning text leads to another rebuild, which handles the next such break.
 */
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Legacy
{
    public class LegacyFitText : Text
    {
        private const string PATTERN = @"\p{P}";
        /// <summary>
        /// Matches one character followed, up to the end, by a run of closing color tags, opening
        /// color tags with six word characters, or punctuation.
        /// </summary>
        private const string PATTERN2 = @".(</color>|<color=#\w{6}>|\p{P})+$";

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            base.OnPopulateMesh(toFill);
            StartCoroutine(nameof(SetTextLine));
        }

        private IEnumerator SetTextLine()
        {
            yield return new WaitForSeconds(0.001f);
            var lines = cachedTextGenerator.lines;
            if (lines != null && lines.Count > 1)
            {
                int index = -1;
                var builder = new StringBuilder(text);
                for (int i = 1, count = lines.Count; i < count; i++)
                {
                    var info = lines[i];
                    if (info.startCharIdx < text.Length)
                    {
                        bool matches = Regex.IsMatch(text[info.startCharIdx].ToString(), PATTERN)
                            && text[info.startCharIdx - 1] != '\n';
                        if (matches)
                        {
                            index = info.startCharIdx - 1;
                            int startIndex = lines[i - 1].startCharIdx;
                            int length = info.startCharIdx - startIndex;
                            if (startIndex + length >= text.Length)
                            {
                                break;
                            }
                            //修复带自定义富文本换行的方法
                            var matchCollection = Regex.Matches(text.Substring(startIndex, length), PATTERN2);
                            // With a match the newline goes before the whole run so no tag is
                            // split: a previous line ending in a character plus a closing color
                            // tag moves nine characters down; otherwise only the character before
                            // the punctuation moves.
                            index = matchCollection.Count > 0 ? info.startCharIdx - matchCollection[0].ToString().Length : info.startCharIdx - 1;
                            break;
                        }
                    }
                }

                if (index >= 0)
                {
                    builder.Insert(index, '\n');
                    text = builder.ToString();
                }
            }
        }
    }
}
