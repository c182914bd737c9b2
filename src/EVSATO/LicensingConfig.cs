using System;
using System.Text;
using System.Windows.Forms;

namespace EVSATO
{
    class Hasher
    {
        internal static string GetMachineHash()
        {
            // Any failure reading the machine name gives the fixed value "na" instead of throwing.
            try
            {
                return HashString(System.Environment.MachineName);

            }
            catch (Exception)
            {
                return "na";
            }
        }

        internal static string HashString(string input)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // Encoding.Default is the system code page, so the same name can hash differently on
            // machines with different code pages.
            byte[] hash = md5.ComputeHash(Encoding.Default.GetBytes(input));

            StringBuilder result = new StringBuilder();

            for (int i = 0; i < hash.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, so an MD5 hash gives a 32-character
                // string.
                result.Append(hash[i].ToString("x2"));
            }

            return result.ToString();
        }

    }

    class LicensingConfig
    {
        /// <summary>
        /// Returns the URL to open in the web browser after running the install program
        /// </summary>
        /// <remarks>Return null if you do not need to open a web page</remarks>
        /// <returns></returns>
        internal static string AfterInstallUrl()
        {
            return null;
        }

        /// <summary>
        /// Returns the URL that should be opened after running the uninstall program
        /// </summary>
        /// <remarks>Return null if you do not want to open a web page after uninstall</remarks>
        /// <returns></returns>
        internal static string AfterUninstallUrl()
        {
            return null;
        }

    }
}
