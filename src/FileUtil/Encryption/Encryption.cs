/*
 * The game's own save-file format. An object is written with the DataContractSerializer (which
 * keeps the fields of [Serializable] types, private ones too, and leaves properties alone) as
 * binary XML, then AES-encrypted with this class's key; the file holds the random IV followed by
 * the cipher text. LoadFile throws when the file is missing or can't be read back.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Xml;

namespace FileUtil.Encryption
{
    public static class Encryption
    {
        private static readonly byte[] KEY = new byte[]
        {
            0x4a, 0x9c, 0x1e, 0x73, 0xb2, 0x05, 0xd8, 0x6f, 0x21, 0xe4, 0x97, 0x3a, 0xc0, 0x58, 0x0d, 0xf6,
            0x8b, 0x12, 0x6e, 0xa5, 0x39, 0xd1, 0x74, 0x0c, 0xe8, 0x5b, 0x2f, 0x96, 0x43, 0xba, 0x07, 0x7d,
        };

        public static void SaveFile<T>(string p_path, T p_object)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = KEY;
                aes.GenerateIV();
                using (FileStream file = File.Create(p_path))
                {
                    file.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream crypto = new CryptoStream(file, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    using (XmlDictionaryWriter writer = XmlDictionaryWriter.CreateBinaryWriter(crypto))
                    {
                        new DataContractSerializer(typeof(T)).WriteObject(writer, p_object);
                    }
                }
            }
        }

        public static T LoadFile<T>(string p_path)
        {
            using (Aes aes = Aes.Create())
            using (FileStream file = File.OpenRead(p_path))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                file.ReadExactly(iv, 0, iv.Length);
                aes.Key = KEY;
                aes.IV = iv;
                using (CryptoStream crypto = new CryptoStream(file, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (XmlDictionaryReader reader = XmlDictionaryReader.CreateBinaryReader(crypto, XmlDictionaryReaderQuotas.Max))
                {
                    return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
                }
            }
        }
    }
}
