using System.Security.Cryptography;

namespace LicEncryptor
{
    /// <summary>
    /// The symmetric cipher of a licence file's body: AES with its key and IV derived from the
    /// program's pass phrase and EVSATO.Controls.LicensingConfig.SaltByteArray.
    /// </summary>
    internal class EncryptorBase
    {
        private const string PASS_PHRASE = "akkOmi licence body";

        private SymmetricAlgorithm _algorithm = Aes.Create();

        private EncryptorBase()
        {
            using (Rfc2898DeriveBytes keyBytes = new Rfc2898DeriveBytes(PASS_PHRASE, EVSATO.Controls.LicensingConfig.SaltByteArray))
            {
                _algorithm.Key = keyBytes.GetBytes(_algorithm.KeySize / 8);
                _algorithm.IV = keyBytes.GetBytes(_algorithm.BlockSize / 8);
            }
        }

        internal static EncryptorBase Create()
        {
            return new EncryptorBase();
        }

        internal ICryptoTransform GetCryptoTransform(bool encrypt)
        {
            return encrypt ? _algorithm.CreateEncryptor() : _algorithm.CreateDecryptor();
        }
    }
}
