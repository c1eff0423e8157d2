/*
 * Converts values to and from a space-separated text form rather than a binary layout. Reads
 * decode the whole buffer to a string, split it on single spaces and parse the token at a given
 * position, so indexes count tokens rather than bytes. Writes build ASCII text. Bools become a
 * bare run of space-prefixed 0/1 tokens. Numeric arrays become a header token, the element count
 * and then the values. Array reads decode and split the buffer again for each element through the
 * same private helper, so no state carries between calls, and the DataFormat property is not used
 * by any conversion here.
 */
using ObmeLix.Core;
using System;
using System.Linq;
using System.Text;

namespace ObmeLix.Profinet.Keyence
{
    /// <summary>
    /// 基恩士Nano的数据解析类
    /// </summary>
    public class KeyenceNanoByteTransform : IByteTransform
    {
        /// <summary>
        /// Nano的字符串格式
        /// </summary>
        public DataFormat DataFormat { get; set; }

        #region 母类重写

        /// <inheritdoc/>
        public virtual bool TransBool(byte[] buffer, int index) => GetValueStringSplits(buffer)[index] == "1";

        /// <inheritdoc/>
        public bool[] TransBool(byte[] buffer, int index, int length)
        {
            // Fills one result per token, with index and length as token positions. For example,
            // buffer "0 1 1" with index 1 and length 2 yields true, true. An index past the last
            // token throws IndexOutOfRangeException.
            bool[] buf = new bool[length];
            for(int i = 0; i < length; i++)
            {
                // Only a token exactly equal to "1" counts as true; "0", an empty token or any
                // other text gives false without an error.
                buf[i] = GetValueStringSplits(buffer)[index + i]  == "1";
            }
            return buf;
        }

        /// <inheritdoc/>
        public virtual byte TransByte(byte[] buffer, int index) => Convert.ToByte(GetValueStringSplits(buffer)[index]);

        /// <inheritdoc/>
        public virtual byte[] TransByte(byte[] buffer, int index, int length)
        {
            byte[] buf = new byte[length];
            for (int i = 0; i < length; i++)
            {
                // Convert.ToByte accepts only decimal text in 0..255. "256" throws
                // OverflowException and non-numeric text throws FormatException, and the wider
                // readers below behave the same way within their own ranges.
                buf[i] = Convert.ToByte(GetValueStringSplits(buffer)[index + i]);
            }
            return buf;
        }

        /// <inheritdoc/>
        public virtual short TransInt16(byte[] buffer, int index) => Convert.ToInt16(GetValueStringSplits(buffer)[index]);

        /// <inheritdoc/>
        public virtual short[] TransInt16(byte[] buffer, int index, int length)
        {
            short[] buf = new short[length];
            for (int i = 0; i < length; i++)
            {
                // Tokens are taken in order starting at index. For example, "5 -7 12" with index 1
                // and length 2 gives {-7, 12}.
                buf[i] = Convert.ToInt16(GetValueStringSplits(buffer)[i + index]);
            }
            return buf;
        }

        /// <inheritdoc/>
        public virtual ushort TransUInt16(byte[] buffer, int index) => Convert.ToUInt16(GetValueStringSplits(buffer)[index]);

        /// <inheritdoc/>
        public virtual ushort[] TransUInt16(byte[] buffer, int index, int length)
        {
            ushort[] buf = new ushort[length];
            for (int i = 0; i < length; i++)
            {
                // Unsigned targets reject negative text, so a token "-1" throws OverflowException
                // here and in the other unsigned readers.
                buf[i] = Convert.ToUInt16(GetValueStringSplits(buffer)[i + index]);
            }
            return buf;
        }

        /// <inheritdoc/>
        public virtual int TransInt32(byte[] buffer, int index) => Convert.ToInt32(GetValueStringSplits(buffer)[index]);

        /// <inheritdoc/>
        public virtual int[] TransInt32(byte[] buffer, int index, int length)
        {
            int[] buf = new int[length];
            for (int i = 0; i < length; i++)
            {
                buf[i] = Convert.ToInt32(GetValueStringSplits(buffer)[i + index]);
            }
            return buf;
        }

        /// <inheritdoc/>
        public virtual uint TransUInt32(byte[] buffer, int index) => Convert.ToUInt32(GetValueStringSplits(buffer)[index]);

        /// <inheritdoc/>
        public virtual uint[] TransUInt32(byte[] buffer, int index, int length)
        {
            uint[] buf = new uint[length];
            for (int i = 0; i < length; i++)
            {
                buf[i] = Convert.ToUInt32(GetValueStringSplits(buffer)[i + index]);
            }
            return buf;
        }

        /// <inheritdoc/>
        public virtual long TransInt64(byte[] buffer, int index) => Convert.ToInt64(GetValueStringSplits(buffer)[index]);

        /// <inheritdoc/>
        public virtual long[] TransInt64(byte[] buffer, int index, int length)
        {
            long[] buf = new long[length];
            for (int i = 0; i < length; i++)
            {
                buf[i] = Convert.ToInt64(GetValueStringSplits(buffer)[i + index]);
            }
            return buf;
        }

        /// <inheritdoc/>
        public virtual ulong TransUInt64(byte[] buffer, int index) => Convert.ToUInt64(GetValueStringSplits(buffer)[index]);

        /// <inheritdoc/>
        public virtual ulong[] TransUInt64(byte[] buffer, int index, int length)
        {
            ulong[] buf = new ulong[length];
            for (int i = 0; i < length; i++)
            {
                buf[i] = Convert.ToUInt64(GetValueStringSplits(buffer)[i + index]);
            }
            return buf;
        }

        /// <inheritdoc/>
        public virtual float TransSingle(byte[] buffer, int index) => Convert.ToSingle(GetValueStringSplits(buffer)[index]);

        /// <inheritdoc/>
        public virtual float[] TransSingle(byte[] buffer, int index, int length)
        {
            float[] buf = new float[length];
            for (int i = 0; i < length; i++)
            {
                // Convert.ToSingle parses with the current culture, the same culture
                // StringBuilder.Append uses when FormatArray writes floats, so the decimal
                // separator on both sides follows the machine's settings.
                buf[i] = Convert.ToSingle(GetValueStringSplits(buffer)[i + index]);
            }
            return buf;
        }

        /// <inheritdoc/>
        public virtual double TransDouble(byte[] buffer, int index) => Convert.ToDouble(GetValueStringSplits(buffer)[index]);

        /// <inheritdoc/>
        public virtual double[] TransDouble(byte[] buffer, int index, int length)
        {
            double[] buf = new double[length];
            for (int i = 0; i < length; i++)
            {
                buf[i] = Convert.ToDouble(GetValueStringSplits(buffer)[i + index]);
            }
            return buf;
        }
        /// <inheritdoc/>
        public virtual string TransString(byte[] buffer, int index, int length, Encoding encoding)
        {
            // Each of the length tokens is parsed as one byte value, and those bytes are then
            // decoded. For example, tokens "72 105" become bytes 72 and 105, which decode in ASCII
            // to "Hi".
            byte[] data = TransByte(buffer, index, length);
            return encoding.GetString(data);
        }

        /// <inheritdoc/>
        public virtual byte[] TransByte(bool value) => TransByte(new bool[] { value });

        /// <inheritdoc/>
        public virtual byte[] TransByte(bool[] values)
        {
            // Unlike the numeric writers, no header or count is written. values must not be null,
            // since its Length is read. An empty array yields an empty byte array.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                // Each value is preceded by a space, so {true, false} becomes " 1 0" with a
                // leading space.
                sb.Append(" ");
                sb.Append(values[i] ? "1" : "0");
            }
            return Encoding.ASCII.GetBytes(sb.ToString());
        }

        /// <inheritdoc/>
        public virtual byte[] TransByte(byte value) => new byte[] { value };

        /// <inheritdoc/>
        public virtual byte[] TransByte(short value) => TransByte(new short[] { value });

        /// <inheritdoc/>
        public virtual byte[] TransByte(short[] values) => ArrayFormatter<short>.FormatArray(values, "WRS");

        /// <inheritdoc/>
        public virtual byte[] TransByte(ushort value) => TransByte(new ushort[] { value });

        /// <inheritdoc/>
        public virtual byte[] TransByte(ushort[] values) => ArrayFormatter<ushort>.FormatArray(values, "WRS");

        /// <inheritdoc/>
        public virtual byte[] TransByte(int value) => TransByte(new int[] { value });

        /// <inheritdoc/>
        public virtual byte[] TransByte(int[] values) => ArrayFormatter<int>.FormatArray(values, "DWRS");

        /// <inheritdoc/>
        public virtual byte[] TransByte(uint value) => TransByte(new uint[] { value });

        /// <inheritdoc/>
        public virtual byte[] TransByte(uint[] values) => ArrayFormatter<uint>.FormatArray(values, "DWRS");

        /// <inheritdoc/>
        public virtual byte[] TransByte(long value) => TransByte(new long[] { value });

        /// <inheritdoc/>
        public virtual byte[] TransByte(long[] values) => ArrayFormatter<long>.FormatArray(values, "DWRS");

        /// <inheritdoc/>
        public virtual byte[] TransByte(ulong value) => TransByte(new ulong[] { value });

        /// <inheritdoc/>
        public virtual byte[] TransByte(ulong[] values) => ArrayFormatter<ulong>.FormatArray(values, "DWRS");

        /// <inheritdoc/>
        public virtual byte[] TransByte(float value) => TransByte(new float[] { value });

        /// <inheritdoc/>
        public virtual byte[] TransByte(float[] values) => ArrayFormatter<float>.FormatArray(values, "FWRS");

        /// <inheritdoc/>
        public virtual byte[] TransByte(double value) => TransByte(new double[] { value });

        /// <inheritdoc/>
        public virtual byte[] TransByte(double[] values) => ArrayFormatter<double>.FormatArray(values, "LDWRS");

        /// <inheritdoc/>
        public virtual byte[] TransByte(string value, Encoding encoding)
        {
            // A null string passes through as null rather than throwing; an empty string gives an
            // empty array.
            if (value == null) return null;
            return encoding.GetBytes(value);
        }

#endregion

        #region Private Method

        private string[] GetValueStringSplits(byte[] e)
        {
            // Encoding.Default depends on the platform, so readers assume the buffer holds text
            // that this encoding decodes to digits, signs and spaces.
            string content = Encoding.Default.GetString(e);
            // Splitting on each single space keeps empty tokens. The bool writer's output " 1 0"
            // read back has "" at index 0, and consecutive spaces likewise shift every later index
            // by one.
            return content.Split(' ');
        }


        /// <summary>
        /// Builds the numeric write format for the eight numeric types the writers above pass in: a
        /// header, a space, the element count, then each value preceded by a space, all encoded as
        /// ASCII.
        /// </summary>
        private class ArrayFormatter<T> where T : struct
        {
            public static byte[] FormatArray(T[] e, string head)
            {
                // A null array gives null before anything is written.
                if (e == null) return null;
                StringBuilder sb = new StringBuilder();
                sb.Append(head);
                sb.Append(" ");
                // The count comes from the array length, so short[]{10, -3} with header "WRS"
                // becomes "WRS 2 10 -3".
                sb.Append(e.Length.ToString());
                for(var i = 0; i < e.Length; i++)
                {
                    sb.Append(" ");
                    // T is compared against each supported type at run time. The header and count
                    // are already appended, so the branch only chooses how each element is
                    // converted to text.
                    if(typeof(T) == typeof(int))
                    {
                        var a = Convert.ToInt32(e[i]);
                        sb.Append(a);
                    }
                    else if (typeof(T) == typeof(uint))
                    {
                        var a = Convert.ToUInt32(e[i]);
                        sb.Append(a);
                    }
                    else if (typeof(T) == typeof(short))
                    {
                        var a = Convert.ToInt16(e[i]);
                        sb.Append(a);
                    }
                    else if (typeof(T) == typeof(ushort))
                    {
                        var a = Convert.ToUInt16(e[i]);
                        sb.Append(a);
                    }
                    else if (typeof(T) == typeof(long))
                    {
                        var a = Convert.ToInt64(e[i]);
                        sb.Append(a);
                    }
                    else if (typeof(T) == typeof(ulong))
                    {
                        var a = Convert.ToUInt64(e[i]);
                        sb.Append(a);
                    }
                    else if (typeof(T) == typeof(float))
                    {
                        var a = Convert.ToSingle(e[i]);
                        // Floats and doubles are appended with the current culture's formatting,
                        // which decides the decimal separator in the output.
                        sb.Append(a);
                    }
                    else if (typeof(T) == typeof(double))
                    {
                        var a = Convert.ToDouble(e[i]);
                        sb.Append(a);
                    }
                    else
                    {
                        // Any other struct type returns null as soon as its first element is
                        // reached. An empty array of such a type still gets the header and a count
                        // of 0.
                        return null;
                    }
                }
                // The text is encoded as ASCII, so each character maps to one byte.
                return Encoding.ASCII.GetBytes(sb.ToString());

            }
        }
        #endregion
    }
}
