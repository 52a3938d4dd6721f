/*
 * The client data sent first in every call to the main web server: this installation's id, the
 * client type and the program version. It is serialized as a data contract and encrypted with
 * StringEncryption, so only the server can read it.
 */
namespace BRIREZO_ns.CommonAppCode.DataContracts
{
    using System.IO;
    using System.Runtime.Serialization;
    using System.Text;
    using gartavo.core;

    /// <summary>
    /// Данные клиента для запроса к серверу.
    /// </summary>
    [DataContract]
    public class ClientRequestData
    {
        [DataMember]
        public string ClientId { get; set; }

        [DataMember]
        public AutoplayCoordinator.ClientType ClientType { get; set; }

        [DataMember]
        public string ClientVersion { get; set; }

        public ClientRequestData()
        {
            ClientId = SingletonGlobals.ClientId;
            ClientType = SingletonGlobals.AppClientType;
            ClientVersion = typeof(ClientRequestData).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// Сериализует и шифрует данные клиента.
        /// </summary>
        public string ClientDataEncryptedCreate()
        {
            using (var stream = new MemoryStream())
            {
                new DataContractSerializer(typeof(ClientRequestData)).WriteObject(stream, this);

                return StringEncryption.Encrypt(Encoding.UTF8.GetString(stream.ToArray()));
            }
        }
    }
}

namespace BRIREZO_ns.CommonAppCode
{
    using System;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Шифрование строк между клиентом и сервером: AES-256 with a key shared by both sides and a
    /// random IV put before the cipher text, all as Base64.
    /// </summary>
    public static class StringEncryption
    {
        private static readonly byte[] _key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("BRIREZO_ns.CommonAppCode.ClientRequestData"));

        public static string Encrypt(string plainText)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(_key, aes.IV))
            {
                byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);

                return Convert.ToBase64String(aes.IV.Concat(encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length)).ToArray());
            }
        }

        public static string Decrypt(string encryptedText)
        {
            byte[] encryptedBytes = Convert.FromBase64String(encryptedText);

            using (Aes aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(_key, encryptedBytes.Take(16).ToArray()))
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(encryptedBytes, 16, encryptedBytes.Length - 16));
            }
        }
    }
}
