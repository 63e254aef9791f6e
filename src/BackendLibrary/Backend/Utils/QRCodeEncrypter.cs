using System;
using System.Text;
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.Utils
{
    /// <summary>
    /// Кодировщик и декодировщик прямых QR-кодов.
    /// </summary>
    public class QRCodeEncrypter
    {
        #region Constructor, properties

        //префикс, указывающий на то, что этот QR-код не зашифрованный
        private const string Prefix = "QrCoDe";

        //0123456789
        //. - десятичная точка        
        //три уровня защиты - сама таблица, заменитель для десятичной точки и появление рандомных слов
        private static readonly char[] EncryptTable = new[]
        {
            ' ', //0
            ' ', //1
            'h', //2
            'j', //3
            'f', //4
            ' ', //5
            'u', //6
            '8', //7 - можно было бы взять ‘6’, но будет неразбериха между 5 и 7, поэтому выбирается ‘8’
            'k', //8
            's', //9
         ' ', //10 - заменитель для точки
        };

        //префикс зашифрованного кода
        private const char EncryptedPrefix = '9';

        //таблица из случайных букв, которые просто добавляются в зашифрованную строку для запутывания
        private const string NoiseSymbols = "gilrt";

        /// <summary>
        /// Mutates the shared static table. Decrypt relies only on the ranges: 0 becomes a..e, 1
        /// becomes v..z, 5 becomes m..q, the point becomes 0..7; change them together with Decrypt.
        /// </summary>
        private static void RegenerateRandomValues()
        {
            var random = new Random((int)LpDateTime.DateTimeTotalMillis(LpDateTime.Now));

            //здесь мы совершенно рандомно меняем элементы таблицы, чтобы они были надежно запутаны и были разные
            //весь смысл в запутывании
            
            EncryptTable[0] = (char)(random.Next(5) + 'a');            
            EncryptTable[1] = (char)(random.Next(5) + 'v');            
            EncryptTable[5] = (char)(random.Next(5) + 'm');                        
            // Next(8) keeps out '8', which stands for 7, and '9', which is accepted only as the
            // leading prefix.
            EncryptTable[10] = (char)(random.Next(8) + '0');                        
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
            if (!srcString.StartsWith(Prefix))
            {
                throw new Exception("Source string is not a QR-code string (no prefix)");
            }

            var src = srcString.ToCharArray();
            var result = new StringBuilder(src.Length + 5);

            result.Append(EncryptedPrefix);

            for (int i = Prefix.Length; i < src.Length; i++)
            {
                // Redone per character so repeated 0, 1, 5 or '.' can come out as different
                // symbols.
                RegenerateRandomValues();

                // Only digits and '.' may follow the prefix; any other character gives an index
                // outside 0..10 and the table access throws.
                int index = src[i] == '.' ? 10 : src[i] - '0'; //10 - zamena dlia '.'
                var encrypted = EncryptTable[index];

                result.Append(encrypted);
            }

            //добавляем рандомные символы, чтобы запутать зашифрованную строку еще больше
            //это полезно, например, для запутывания попыток шифрования строки '11111111111111111' где длина строки
            //дает подсказку (а именно, длину простого числа) и она зашифровывается предсказуемо

            var random = new Random((int)LpDateTime.DateTimeTotalMillis(LpDateTime.Now));
            int cnt = random.Next(5) + 1;

            for (int i = 0; i < cnt; i++)
            {
                // idx lies in 1..Length-2, so noise never precedes '9' or lands after the last
                // symbol. For "9hj", Next(1) gives 0 and idx 1. An empty payload leaves Length 1,
                // and Next(-1) throws.
                int idx = random.Next(result.Length - 2) + 1; //не вставляем в самое начало и не вставляем в конец

                //вставляем в позицию idx какой-нибудь символ из NoiseSymbols случайным образом                
                var randomChars = new[] {NoiseSymbols[random.Next(NoiseSymbols.Length)]};
                // The noise letters gilrt match no table symbol or range, so Decrypt can drop
                // them.
                result.Insert(idx, new string(randomChars));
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
            // Empty input throws on src[0].
            if (src[0] != EncryptedPrefix)
            {
                throw new Exception("Source string doesn't encoded correctly (no prefix).");
            }

            var result = new StringBuilder(src.Length);
            // Prefix restored so Decrypt(Encrypt(s)) returns s.
            result.Append(Prefix);

            for (int i = 1; i < src.Length; i++)
            {
                char symbol = src[i];
                if ('a' <= symbol && symbol <= 'e')
                {
                    result.Append('0');
                }
                else if ('v' <= symbol && symbol <= 'z')
                {
                    result.Append('1');
                }
                else if (symbol == 'h')
                {
                    result.Append('2');
                }
                else if (symbol == 'j')
                {
                    result.Append('3');
                }
                else if (symbol == 'f')
                {
                    result.Append('4');
                }
                else if ('m' <= symbol && symbol <= 'q')
                {
                    result.Append('5');
                }
                else if (symbol == 'u')
                {
                    result.Append('6');
                }
                else if (symbol == '8')
                {
                    result.Append('7');
                }
                else if (symbol == 'k')
                {
                    result.Append('8');
                }
                else if (symbol == 's')
                {
                    result.Append('9');
                }
                else if ('0' <= symbol && symbol <= '7')
                {
                    result.Append('.');
                }
                else
                {
                    // Noise is skipped; any other symbol stops decoding with its position.
                    if (-1 == NoiseSymbols.IndexOf(symbol))
                    {
                        throw new Exception("Source string doesn't encoded correctly. Unknown symbol " + symbol +
                                            " at position " + i);
                    }
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Является ли строка кодированным QR-кодом.
        /// </summary>
        /// <param name="src">Исходная строка.</param>
        /// <returns></returns>
        public static bool IsEncoded(string src)
        {
            // Encrypted output never holds '.', since the point is encoded as a digit; empty src
            // throws.
            return (src[0] == EncryptedPrefix) && (src.IndexOf('.') == -1);
        }
        #endregion        
        #endregion
    }
}
