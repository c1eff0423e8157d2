/*
 * Percent-encodes a string as UTF-8 through an extension method. Letters, digits, '-', '_' and '.'
 * pass through, a space becomes '+', and every other byte becomes '%' plus two uppercase hex
 * digits. A first pass counts spaces and unsafe bytes, so input that needs no change is returned
 * as is and the output buffer is sized exactly.
 */
using System;
using System.Text;


    public static class Utils
    {
        public static string UrlEncode(this string str)
        {
            System.Text.Encoding Encoding = System.Text.Encoding.UTF8;

            byte[] bytes = Encoding.GetBytes(str);
            int spaceChars = 0;
            int unsafeChars = 0;
            byte[] buffer;
            int index;
            byte buffer2;
            char ch;
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each UTF-8 byte is tested on its own, so every byte of a multi-byte character is
                // 0x80 or above, fails IsSafeChar and is escaped separately.
                ch = (char) bytes[i];
                if (ch == ' ')
                {
                    spaceChars++;
                }
                else if (!IsSafeChar(ch))
                {
                    unsafeChars++;
                }
            }
            if ((spaceChars == 0) && (unsafeChars == 0))
            {
                return str;
            }

            // An unsafe byte grows from one byte to three and a space stays one. For example, "a
            // b/" has 3 bytes, one space and one unsafe byte, so it needs 3 + 2 = 5 bytes and
            // encodes to "a+b%2F".
            buffer = new byte[(bytes.Length + (unsafeChars * 2)) - 1 + 1];
            index = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                buffer2 = bytes[i];
                ch = (char) buffer2;
                if (IsSafeChar(ch))
                {
                    buffer[(index = index + 1) - 1] = Convert.ToByte(buffer2);
                }
                else if ((ch == ' '))
                {
                    buffer[(index = index + 1) - 1] = 43;
                }
                else
                {
                    // 37 and 43 (above) are the ASCII codes of '%' and '+'.
                    buffer[(index = index + 1) - 1] = byte.Parse((Convert.ToInt32(37)).ToString());
                    buffer[(index = index + 1) - 1] = (byte) IntToHex((buffer2 >> 4) & 15);
                    buffer[(index = index + 1) - 1] = (byte) IntToHex(buffer2 & 15);
                }
            }
            return Encoding.GetString(buffer);
        }

        private static bool IsSafeChar(char ch)
        {
            if (((((ch >= 'a') && (ch <= 'z')) || ((ch >= 'A') && (ch <= 'Z'))) || ((ch >= '0') && (ch <= '9'))))
            {
                return true;
            }
            switch (ch)
            {
                case '-':
                case '_':
                case '.':
                    return true;
            }
            return false;
        }

        private static char IntToHex(int n)
        {
            if (n <= 9)
            {
                return (char) (n + 0x30);
            }
            // Maps 10 to 15 onto 'A' to 'F', e.g. 15 gives 'F'. Inputs stay within 0 to 15 because
            // both nibbles are masked with 15.
            return (char) ((n - 10) + 0x41);
        }
    }
