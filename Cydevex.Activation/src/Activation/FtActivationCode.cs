/*
 * Builds and checks ten-digit activation codes that carry a date. Encode shuffles the date's
 * yyMMdd digits, multiplies the resulting number by a table factor picked by a random digit, and
 * lays out a check digit, the seven product digits, the random digit and a second check digit.
 * GetDate reverses those steps using the stored random digit. Decode checks only that the code is
 * ten decimal digits, so ConfirmCheckDigit and GetDate must be called to judge its content.
 */
using System;
using System.Linq;

namespace Cydevex.Activation
{
    public class FtActivationCode
    {
        public static FtActivationCode Decode(string code)
        {
            if (code == null) throw new ArgumentNullException();
            if (code.Length != 10) throw new ArgumentException();

            var chars = code.ToCharArray();
            if (!chars.All(c => Char.IsDigit(c)))
            {
                throw new ArgumentException();
            }

            // Each character becomes one byte from 0 to 9. Bytes 0 and 9 are the check digits,
            // bytes 1 to 7 the product, and byte 8 the table index.
            return new FtActivationCode(chars.Select(c => byte.Parse(c.ToString())).ToArray());
        }

        public static FtActivationCode CreateToday()
        {
            return Encode(DateTime.Today);
        }

        public static FtActivationCode Encode(DateTime date)
        {
            // The length check guards the six-digit layout that the rest of the method assumes.
            var dateString = date.ToString("yyMMdd");
            if (dateString.Length != 6)
            {
                throw new Exception();
            }

            var dateByteArray = dateString.ToCharArray().Select(c => byte.Parse(c.ToString())).ToArray();

            // This digit, from 0 to 9, picks both the shuffle pattern and the factor, and is
            // stored in the code so GetDate can undo both.
            var random = (byte)(new Random().Next(10));
            // Example: digits 1,2,3,4,5,6 with random 0 swap to 2,1,4,3,6,5, giving the value
            // 214365.
            var dateValue = GetDataValue(ShuffleBuffer(dateByteArray, random));

            var valueTable = ValueTable[random];
            
            // The product always fits in seven digits, since 999999 × 9 = 8999991. Continuing the
            // example: 214365 × 8 = 1714920 gives the digits 1,7,1,4,9,2,0.
            var s1 = GetDataByteArray(dateValue * valueTable, 7);
            var dataBytes = new byte[8];
            s1.CopyTo(dataBytes, 0);
            dataBytes[7] = random;

            // The check digits cover the seven product digits and the random digit.
            var checkDigit = CreateCheckDigit(dataBytes);

            var bytes = new byte[10];
            dataBytes.CopyTo(bytes, 1);
            bytes[0] = checkDigit.Upper;
            bytes[9] = checkDigit.Lower;

            return new FtActivationCode(bytes);
        }

        static readonly int[] ValueTable = new int[] { 8, 4, 5, 4, 3, 7, 9, 8, 6, 7 };

        readonly byte[] bytes;
        FtActivationCode(byte[] bytes)
        {
            this.bytes = bytes;
        }

        /// <summary>
        /// GetDataValue reads only the first seven of the eight middle digits, leaving out the
        /// table index. Dividing by the same factor recovers the shuffled number exactly for codes
        /// made by Encode; for example, 1714920 / 8 = 214365. Every shuffle pattern is three
        /// disjoint swaps, so shuffling again with the same index restores the original order.
        /// GetDatetime throws when the digits form no valid date, and years fall between 2000 and
        /// 2099.
        /// </summary>
        public DateTime GetDate()
        {
            var buffer = bytes.Skip(1).Take(8).ToArray();
            var dateValue = GetDataValue(buffer);
            var tableNumber = buffer[7];
            var shuffleDate = GetDataByteArray(dateValue / ValueTable[tableNumber], 6);
            var d = GetDatetime(ShuffleBuffer(shuffleDate, tableNumber));
            return d;
        }

        public bool ConfirmCheckDigit()
        {
            // The stored check digits are compared with ones recomputed from the eight middle
            // digits.
            var c = GetCheckDigit(bytes);
            var checkBuffer = bytes.Skip(1).Take(8).ToArray();
            var d = CreateCheckDigit(checkBuffer);

            return c.Upper == d.Upper && c.Lower == d.Lower;
        }
        
        public override string ToString()
        {
            return GetString();
        }

        string GetString()
        {
            // Digits are joined with no separator, so a code from Decode turns back into its input
            // string.
            return string.Join("", bytes.Select(b => b.ToString()));
        }

        struct CheckDigit
        {
            public byte Upper { get; set; }
            public byte Lower { get; set; }
        }

        static DateTime GetDatetime(byte[] s)
        {
            var y = s[0] * 10 + s[1];
            var m = s[2] * 10 + s[3];
            var d = s[4] * 10 + s[5];

            return new DateTime(2000 + y, m, d);
        }

        /// <summary>
        /// バイト列の中身の順番をランダムに置き換える
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="ran"></param>
        /// <returns></returns>
        static byte[] ShuffleBuffer(byte[] buf, byte ran)
        {
            // ShuffleBuffer changes buf in place and returns the same array. An index outside 0 to
            // 9 leaves the array unchanged.
            switch (ran)
            {
                case 0:
                    SwapBuffer(buf, 0, 1);
                    SwapBuffer(buf, 2, 3);
                    SwapBuffer(buf, 4, 5);
                    break;
                case 1:
                    SwapBuffer(buf, 0, 5);
                    SwapBuffer(buf, 1, 2);
                    SwapBuffer(buf, 3, 4);
                    break;
                case 2:
                    SwapBuffer(buf, 0, 1);
                    SwapBuffer(buf, 2, 4);
                    SwapBuffer(buf, 3, 5);
                    break;
                case 3:
                    SwapBuffer(buf, 0, 4);
                    SwapBuffer(buf, 1, 3);
                    SwapBuffer(buf, 2, 5);
                    break;
                case 4:
                    SwapBuffer(buf, 0, 4);
                    SwapBuffer(buf, 1, 5);
                    SwapBuffer(buf, 2, 3);
                    break;
                case 5:
                    SwapBuffer(buf, 0, 4);
                    SwapBuffer(buf, 1, 3);
                    SwapBuffer(buf, 2, 5);
                    break;
                case 6:
                    SwapBuffer(buf, 0, 5);
                    SwapBuffer(buf, 1, 4);
                    SwapBuffer(buf, 2, 3);
                    break;
                case 7:
                    SwapBuffer(buf, 0, 2);
                    SwapBuffer(buf, 1, 3);
                    SwapBuffer(buf, 4, 5);
                    break;
                case 8:
                    SwapBuffer(buf, 0, 3);
                    SwapBuffer(buf, 1, 4);
                    SwapBuffer(buf, 2, 5);
                    break;
                case 9:
                    SwapBuffer(buf, 0, 2);
                    SwapBuffer(buf, 1, 5);
                    SwapBuffer(buf, 3, 4);
                    break;
            }
            return buf;
        }

        static byte[] SwapBuffer(byte[] buf, int nSourceIndex, int nDestIndex)
        {
            var t = buf[nSourceIndex];
            buf[nSourceIndex] = buf[nDestIndex];
            buf[nDestIndex] = t;

            return buf;
        }

        /// <summary>
        /// 数値を数値配列(mod10)に変換(要素数はcountで指定)
        /// xxyyyy[0123]->0,1,2,3
        /// </summary>
        /// <param name="value"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        static byte[] GetDataByteArray(int value, int count)
        {
            var retBuffer = new byte[count];
            for (int i = 0; i < count; i++)
            {
                // Digit i is (value / 10^(count-1-i)) % 10, most significant first. Example:
                // 214365 with count 7 gives 0,2,1,4,3,6,5. Digits above count are dropped.
                var linput = count - 1 - i;
                var ipow = (int)Math.Pow((double)10, linput);
                var ivalue = (byte)((value / ipow) % 10);

                retBuffer[i] = ivalue;
            }

            return retBuffer;
        }

        /// <summary>
        ///  False 0123456789
        ///    True 1234567890
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        static int GetDataValue(byte[] data)
        {
            // Only the first seven entries are read, and the last of them is the units digit.
            // Example: [2,1,4,3,6,5] gives 214365.
            var c = 1;
            var dateValue = 0;

            foreach (var b in data.Take(7).Reverse())
            {
                dateValue += (b * c);
                c *= 10;
            }
            return dateValue;
        }
        
        static CheckDigit GetCheckDigit(byte[] bytes) {
            return new CheckDigit() {
                Upper = bytes[0],
                Lower = bytes[9]
            };
        }
        static CheckDigit CreateCheckDigit(byte[] bytes)
        {
            // Only the eight middle digits are accepted, so both check digits are left out of the
            // sum.
            if (bytes.Length != 8)
            {
                throw new ArgumentException();
            }

            // Upper takes the units and Lower the tens. Example: a digit sum of 24 gives 36, so
            // upper is 6 and lower is 3. d ranges from 12 to 84, so each part is a single digit.
            var d = bytes.Sum(b => b) + 12;
            var lower = (byte)(d / 10);
            var upper = (byte)(d % 10);

            return new CheckDigit {
                Upper = upper,
                Lower = lower
            };
        }
    }
}
