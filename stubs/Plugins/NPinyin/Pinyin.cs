// Stand-in for the NPinyin plugin's Pinyin.GetInitials: no served NuGet package does Chinese to
// pinyin, so this small working one reads the initial from the character's GB2312 code. The
// 3755 common (level-1) characters are ordered by pinyin there, so 23 boundaries give the
// initial (upper case, as NPinyin). Other characters (ASCII, level-2 or traditional characters)
// are kept unchanged.
using System.Text;

namespace NPinyin
{
    public static class Pinyin
    {
        static readonly int[] starts =
        {
            45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896,
            50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290
        };
        const string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";
        static Encoding gb2312;

        public static string GetInitials(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            if (gb2312 == null)
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                gb2312 = Encoding.GetEncoding(936);
            }
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                sb.Append(Initial(c));
            }
            return sb.ToString();
        }

        static char Initial(char c)
        {
            if (c < 0x4E00 || c > 0x9FA5)
            {
                return c;
            }
            byte[] bytes = gb2312.GetBytes(c.ToString());
            if (bytes.Length != 2 || bytes[1] < 0xA1)
            {
                return c;
            }
            int code = bytes[0] * 256 + bytes[1];
            for (int k = 0; k < letters.Length; k++)
            {
                if (code >= starts[k] && code < starts[k + 1])
                {
                    return letters[k];
                }
            }
            return c;
        }
    }
}
