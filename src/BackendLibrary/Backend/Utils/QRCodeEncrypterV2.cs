/*
 * Encodes a string of decimal digits as another digit string in which each output digit depends on
 * every digit before it, and decodes it back. Encrypt keeps a running sum of the input digits
 * modulo 10 and emits the table entry at that sum, while Decrypt finds each symbol's table
 * position and undoes the sum. Both methods share one static shift field, which each call resets
 * to 0 at its start.
 */
using System.Text;
namespace BackendLibrary.Backend.Utils
{
    /// <summary>
    /// Кодировщик и декодировщик прямых QR-кодов.
    /// </summary>
    public class QRCodeEncrypterV2
    {
        #region Constructor, properties

        private static readonly char[] EncodingTable =
            new[]
            {
                '5', '2', '7', '8', '4', '1', '0', '6', '3', '9',
            };

        /// <summary>
        /// Carries state from one symbol to the next within a call: while encoding it holds the
        /// running digit sum mod 10, and while decoding it holds that sum negated mod 10.
        /// </summary>
        private static int _encryptingTableShift;

        private static char EncodeSymbol(char src)
        {
            var num = src - '0';
            // For "12": digit 1 gives sum 1 and table[1]='2', then digit 2 gives sum 3 and
            // table[3]='8', so the result is "28".
            int round = GetRoundSum(_encryptingTableShift, num);

            char res = EncodingTable[round];
            _encryptingTableShift = GetRoundSum(_encryptingTableShift, num);
            return res;
        }

        private static char DecodeSymbol(char src)
        {
            int idx = 0;
            for (int i = 0; i < EncodingTable.Length; i++)
            {
                if (EncodingTable[i] == src)
                {
                    idx = i;
                    break;
                }
            }
            // Adding the negated running sum recovers the digit. Decoding "28": '2' is at index 1,
            // giving digit 1 and shift 9; '8' is at index 3, and 3+9-10=2 gives digit 2.
            idx = GetRoundSum(idx, _encryptingTableShift);

            _encryptingTableShift = GetRoundSub(_encryptingTableShift, idx);
            return (char)('0' + idx);
        }

        /// <summary>
        /// Сложение с округлением, аналог (a+b)%10
        /// </summary>
        private static int GetRoundSum(int a, int b)
        {
            int plus = a + b;

            //если не больше 9, то прибавляем нормально
            if (plus <= 9)
                return plus;
            // A single subtraction of 10 is enough while a+b is at most 19, which holds when both
            // inputs are digits 0..9.
            return plus - 10;
        }

        /// <summary>
        /// Вычитание с округлением, аналог (a-b+10)%10
        /// </summary>
        private static int GetRoundSub(int a, int b)
        {
            int minus = a - b;

            //если не меньше 0, то вычитаем нормально
            if (minus >= 0)
                return minus;
            return minus + 10;
        }

        #endregion

        #region Interface
        #region Encryption

        /// <summary>
        /// Кодировка прямого QR-кода.
        /// </summary>
        /// <param name="srcString"></param>
        /// <returns></returns>
        public static string Encrypt(string srcString)
        {
            var src = srcString.ToCharArray();
            var result = new StringBuilder(src.Length);

            _encryptingTableShift = 0;
            for (int i = 0; i < src.Length; i++)
            {
                result.Append(EncodeSymbol(src[i]));
            }

            return result.ToString();
        }

        /// <summary>
        /// Декодировка прямого QR-кода.
        /// </summary>
        /// <param name="srcString"></param>
        /// <returns></returns>
        public static string Decrypt(string srcString)
        {
            var src = srcString.ToCharArray();
            _encryptingTableShift = 0;

            var result = new StringBuilder(src.Length);
            for (int i = 0; i < src.Length; i++)
            {
                result.Append(DecodeSymbol(src[i]));
            }

            return result.ToString();
        }
        #endregion        
        #endregion
    }
}
