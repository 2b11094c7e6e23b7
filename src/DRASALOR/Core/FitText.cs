/*
 * Extends UI Text to keep punctuation and similar marks from starting a wrapped line. Spaces
 * become non-breaking spaces whenever vertices go dirty. After each mesh build, a coroutine
 * inspects the generated lines, inserts one newline before the first line that begins with such
 * marks, and writes the text back, which rebuilds the mesh and handles any later line.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace DRASALOR.Core
{
    public class FitText : Text
    {
        private System.Text.StringBuilder _SB = new System.Text.StringBuilder();

        protected override void Awake()
        {
            base.Awake();

            // Runs on every vertices-dirty notification, so text assigned later is converted as
            // well.
            RegisterDirtyVerticesCallback(ReplaceNonBreakingSpace);
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            base.OnPopulateMesh(toFill);

            // Empty text, and text with size, italic or bold tags, is left as generated.
            if (string.IsNullOrEmpty(m_Text) || m_Text.Contains("size=") || m_Text.Contains("<i>") || m_Text.Contains("<b>"))
            {
                return;
            }

            StartCoroutine("ProblemPunctuation");
        }

        private IEnumerator ProblemPunctuation()
        {
            // Waits briefly so cachedTextGenerator.lines is read after the current mesh build
            // rather than during it.
            yield return new WaitForSeconds(.001f);

            IList<UILineInfo> lines = cachedTextGenerator.lines;

            if (lines != null && lines.Count > 1)
            {
                _SB.Clear();
                _SB.Append(text);

                for (int j = 1; j < lines.Count; j++)
                {
                    int lineStartIdx = lines[j].startCharIdx;
                    bool isClashing = lineStartIdx < _SB.Length && (System.Text.RegularExpressions.Regex.IsMatch(_SB[lineStartIdx].ToString(), "\\p{P}|[\\¹\\²\\³\\₁\\₂\\₃\\°]") || _SB[lineStartIdx].ToString() == "\u00A0");
                    if (isClashing)
                    {
                        int breakingInsertPosition = lines[j].startCharIdx;
                        // Walks back over the run of marks and non-breaking spaces before the line
                        // start. E.g. a line starting at 20 with ',' and a letter at 19 stops at
                        // 19, so the newline pulls that letter down with the comma.
                        while (isClashing)
                        {
                            breakingInsertPosition--;
                            if (breakingInsertPosition < 0)
                                break;
                            isClashing = breakingInsertPosition < _SB.Length && (System.Text.RegularExpressions.Regex.IsMatch(_SB[breakingInsertPosition].ToString(), "\\p{P}|[\\¹\\²\\³\\₁\\₂\\₃\\°]") || _SB[breakingInsertPosition].ToString() == "\u00A0");
                        }
                        // No break is inserted if the whole prefix consists of marks or a newline
                        // already precedes the spot; the next line is then checked.
                        if (breakingInsertPosition > 0 && _SB[breakingInsertPosition - 1] != '\n')
                        {
                            _SB.Insert(breakingInsertPosition, '\n');
                            // Only one newline per pass; the text assignment below triggers a
                            // rebuild that reruns this for later lines.
                            break;
                        }
                    }
                }

                text = _SB.ToString();
            }
        }

        private void ReplaceNonBreakingSpace()
        {
            // Swaps spaces for U+00A0, which the line check above also treats as a character that
            // must not lead a line.
            if (text.Contains(" "))
            {
                text = text.Replace(" ", "\u00A0");
            }
        }
    }
}
