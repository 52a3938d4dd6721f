/*
 * Small shared helpers of the core: the folder the program runs from, an MD5 hash in hex and a
 * random number below a bound.
 */
namespace gartavo.core
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Общая логика ядра.
    /// </summary>
    public static class CommonLogic
    {
        /// <summary>
        /// Папка, из которой запущено приложение.
        /// </summary>
        public static string GetClientApplicationStartupPath()
        {
            return Path.GetDirectoryName(typeof(CommonLogic).Assembly.Location);
        }
    }

    /// <summary>
    /// Хэширование.
    /// </summary>
    public static class EncryptionLogic
    {
        /// <summary>
        /// MD5 of the UTF-8 text as 32 lower-case hex digits.
        /// </summary>
        public static string GetHashMd5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));

                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
        }
    }

    /// <summary>
    /// Генераторы случайных значений.
    /// </summary>
    public static class RandomGenerators
    {
        private static readonly RandomNumberGenerator _generator = RandomNumberGenerator.Create();

        /// <summary>
        /// A random number from 0 to maxValue - 1.
        /// </summary>
        public static long RandomLongGenerate(long maxValue)
        {
            byte[] bytes = new byte[8];
            lock (_generator)
            {
                _generator.GetBytes(bytes);
            }

            return (BitConverter.ToInt64(bytes, 0) & long.MaxValue) % maxValue;
        }
    }
}
