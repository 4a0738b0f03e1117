#region Using Statements
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Kali.Library
{
    /// <summary>
    /// Text helpers.
    /// </summary>
    public static class StringBuilder
    {
        /// <summary>
        /// Word-wraps a text so that, drawn with the given font, no line is wider than
        /// width pixels. Words are split at spaces; line breaks already in the text are
        /// kept. A single word wider than width gets a line of its own.
        /// </summary>
        public static string MultiLine(SpriteFont font, string text, int width)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            System.Text.StringBuilder result = new System.Text.StringBuilder();

            string[] paragraphs = text.Split('\n');

            for (int p = 0; p < paragraphs.Length; p++)
            {
                if (p > 0)
                    result.Append('\n');

                string[] words = paragraphs[p].Split(' ');
                string line = words[0];

                for (int w = 1; w < words.Length; w++)
                {
                    string candidate = line + " " + words[w];

                    if (line.Trim().Length > 0 && words[w].Length > 0 &&
                        font.MeasureString(candidate).X > width)
                    {
                        // The word does not fit: the line ends before it, and the space
                        // between them becomes the line break.
                        result.Append(line);
                        result.Append('\n');
                        line = words[w];
                    }
                    else
                    {
                        line = candidate;
                    }
                }

                result.Append(line);
            }

            return result.ToString();
        }
    }
}
