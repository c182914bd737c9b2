/*
 * Reads a signed, encrypted license file and exposes its fields as properties. DecryptAndValidate
 * treats the first 128 bytes as an RSA signature and the rest as the payload. It loads the public
 * key named by a locator string and checks the SHA1 signature over the payload. Only if that
 * passes is the payload decrypted through the EncryptorBase transform, parsed as XML, and copied
 * into the properties by element name. After a failed signature or a CryptographicException during
 * decryption, IsLicenseValid is false, ReasonForBeingInvalid records which step failed, and the
 * fields return to their defaults.
 */
using System;
using System.Xml;
using System.Security.Cryptography;
using System.IO;

using LicEncryptor;

/// <summary>
/// Carries out the XML decrypting and XML parsing of the acceptable license file
/// </summary>
/// <remarks>Is also used in the online activation utility</remarks>
internal class LicenseData
{
    public LicenseData()
    {
    }
    //fields
    RSACryptoServiceProvider _RSAPublic = new RSACryptoServiceProvider();
    EncryptorBase _encryptor = EncryptorBase.Create();

    string _Name = "";
    string _Organisation = "";
    DateTime _ExpiryDate = DateTime.MinValue;
    DateTime _CreatedDate = DateTime.MinValue;
    string _AllowedProducts = "";
    string _ID = "";
    string _Email = "";
    /// <summary>
    /// Defaults to true, and clearAllFields sets it back to true, so an object that has not
    /// validated reports a trial license.
    /// </summary>
    bool _Trial = true;
    string _Notes = "";
    string _LicensedToText = "";
    XmlDocument _xmldoc = new XmlDocument();

    //Xml schema for license file
    private static readonly string XML_Outer = "a";
    private static readonly string XML_Name = "b";
    private static readonly string XML_Company = "c";
    private static readonly string XML_ExpiryDate = "d";
    private static readonly string XML_CreatedDate = "e";
    private static readonly string XML_NumberOfUsers = "f";
    private static readonly string XML_Products = "g";
    private static readonly string XML_ID = "h";
    private static readonly string XML_Email = "i";
    private static readonly string XML_Trial = "k";
    private static readonly string XML_Notes = "l";
    private static readonly string XML_LicensedToText = "m";

    /// <summary>
    /// Values stored in ReasonForBeingInvalid. CRYPTOGRAPHIC_EXCEPTION equals the field's default
    /// of 0, so a fresh object also reports that reason; check IsLicenseValid first.
    /// </summary>
    private const int CRYPTOGRAPHIC_EXCEPTION = 0;
    private const int DIGITAL_SIGNATURE_CHECK_FAILED = 1;

    private int _reasonForBeingInvalid;
    internal int ReasonForBeingInvalid
    {
        get
        {
            return _reasonForBeingInvalid;
        }
    }

    private int _NumberOfUsers = 0;


    internal string LicensedToText
    {
        get
        {
            return _LicensedToText;
        }
        set
        {
            if (value != _LicensedToText)
            {
                _LicensedToText = value;
            }
        }
    }




    internal string Name
    {
        get
        {
            return _Name;
        }
        set
        {
            if (value != _Name)
            {
                _Name = value;
            }
        }
    }

    internal string Company
    {
        get { return _Organisation; }
        set { _Organisation = value; }
    }

    internal DateTime ExpiryDate
    {
        get { return _ExpiryDate; }
        set { _ExpiryDate = value; }
    }

    internal DateTime CreatedDate
    {
        get { return _CreatedDate; }
        set { _CreatedDate = value; }
    }

    internal int NumberOfUsers
    {
        get { return _NumberOfUsers; }
        set { _NumberOfUsers = value; }
    }

    internal string Products
    {
        get { return _AllowedProducts; }
        set { _AllowedProducts = value; }
    }

    internal string ID
    {
        get { return _ID; }
        set { _ID = value; }
    }
    internal string Email
    {
        get { return _Email; }
        set { _Email = value; }
    }

    internal bool Trial
    {
        get { return _Trial; }
        set { _Trial = value; }
    }

    internal string Notes
    {
        get { return _Notes; }
        set { _Notes = value; }
    }

    private bool _isValid = false;
    internal bool IsLicenseValid
    {
        get { return _isValid; }
    }


    /// <summary>
    /// This iterates the comma delimited string saved with the license
    /// and returns true if supplied product is in the list.
    /// </summary>
    /// <param name="product"></param>
    /// <returns></returns>
    internal bool IsSubProductLicensed(string product)
    {
        // Products is empty by default and after clearing; Split then yields one empty entry, so
        // only an empty or all-whitespace argument matches. Matching ignores case and surrounding
        // spaces, so "Reports, Charts" matches " charts ".
        string data = Products;
        string[] all;
        char[] delimiter = new char[1];
        delimiter[0] = char.Parse(",");

        all = data.Split(delimiter);

        foreach (string prod in all)
        {
            if (string.Compare(prod.Trim(), product.Trim(), true) == 0)
            {
                return true;
            }
        }

        return false;
    }


    const string PK_LOCATOR_RESOURCE = "resource:";
    const string PK_LOCATOR_FILE = "file:";
    const string PK_LOCATOR_STRING = "string:";
    /// <summary>
    /// The prefix picks the key source. "file:" reads a file path, "resource:" reads a manifest
    /// resource of the executing assembly, and "string:" carries the key XML inline. Any other
    /// prefix throws ApplicationException.
    /// </summary>
    private string getPKXMLFromLocator(string locator)
    {
        if (locator.StartsWith(PK_LOCATOR_FILE))
        {
            string fileName = locator.Replace(PK_LOCATOR_FILE, "");
            using (StreamReader sr = new StreamReader(fileName))
            {
                string result = sr.ReadToEnd();
                return result;
            }
        }
        else if (locator.StartsWith(PK_LOCATOR_RESOURCE))
        {
            System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            string sResourceName = locator.Replace(PK_LOCATOR_RESOURCE, "");
            // GetManifestResourceStream returns null for an unknown resource name, and the
            // StreamReader constructor then throws ArgumentNullException.
            using (Stream resFile = a.GetManifestResourceStream(sResourceName))
            using (StreamReader sr = new StreamReader(resFile))
            {
                return sr.ReadToEnd();
            }
        }
        else if (locator.StartsWith(PK_LOCATOR_STRING))
        {
            return locator.Replace(PK_LOCATOR_STRING, "");
        }
        else
        {
            throw new ApplicationException("Unknown locator");
        }
    }


    /// <summary>
    /// Opens the file read-only and delegates to the stream overload; FileMode.Open throws if the
    /// file does not exist.
    /// </summary>
    internal void DecryptAndValidate(string fileName, string publicKeyLocator)
    {
        using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
        {
            DecryptAndValidate(fs, publicKeyLocator);
        }
    }


    internal void DecryptAndValidate(FileStream fs, string publicKeyLocator)
    {
        // Reset first, so a reused object never keeps an earlier success when this call fails or
        // throws partway.
        _isValid = false;

        byte[] bSig = null;
        byte[] fileBytes = null;
        using (BinaryReader br = new BinaryReader(fs))
        {
            // The first 128 bytes are the signature, the size for a 1024-bit RSA key, and all
            // later bytes are the payload. A file shorter than 128 bytes gives a negative count,
            // and ReadBytes throws.
            bSig = br.ReadBytes(128); //1024/8
            fileBytes = br.ReadBytes((int)br.BaseStream.Length - 128);
        }

        //Get public key from as supplied in Config.cs by product
        string pk = getPKXMLFromLocator(publicKeyLocator);
        // Loading replaces any key the provider held. A key string it cannot parse throws here,
        // outside the try below, so the exception reaches the caller without setting a reason.
        _RSAPublic.FromXmlString(pk);

        // The signature covers the still-encrypted bytes, so a modified file is rejected before
        // any decryption runs.
        if (!_RSAPublic.VerifyData(fileBytes, "SHA1", bSig))
        {
            _reasonForBeingInvalid = DIGITAL_SIGNATURE_CHECK_FAILED;
            _isValid = false;
            clearAllFields();

            return;
        }

        try
        {
            using (MemoryStream decrMs = new MemoryStream(fileBytes))
            using (CryptoStream crs = new CryptoStream(decrMs, _encryptor.GetCryptoTransform(false), CryptoStreamMode.Read))
            using (StreamReader sr = new StreamReader(crs))
            {
                string sXML = sr.ReadToEnd();
                // With a null resolver, LoadXml does not fetch external resources such as DTDs
                // referenced by the payload.
                _xmldoc.XmlResolver = null;
                _xmldoc.LoadXml(sXML);

                // A missing element or an unparsable date, number or boolean throws an exception
                // the catch below does not handle. That exception escapes with _isValid still
                // false and the properties possibly half assigned.
                setPropertiesFromXml();

                _isValid = true;
            }
        }
        catch (CryptographicException)
        {
            _reasonForBeingInvalid = CRYPTOGRAPHIC_EXCEPTION;
            _isValid = false;
            clearAllFields();

            return;
        }
    }

    /// <summary>
    /// Restores each property to its initial default, with Trial back to true, so a failed check
    /// leaves no data from a previously loaded license.
    /// </summary>
    private void clearAllFields()
    {
        CreatedDate = DateTime.MinValue;
        ExpiryDate = DateTime.MinValue;
        Name = string.Empty;
        Company = string.Empty;
        NumberOfUsers = 0;
        Products = string.Empty;
        ID = string.Empty;
        Email = string.Empty;
        Trial = true;
        Notes = string.Empty;
        LicensedToText = string.Empty;
    }


    private void setPropertiesFromXml()
    {
        // The indexer returns the first child element with that name, or null. DateTime.Parse uses
        // the current culture, so the date text must match the running machine's format.
        XmlElement root = _xmldoc[XML_Outer];

        CreatedDate = DateTime.Parse(root[XML_CreatedDate].InnerText);
        ExpiryDate = DateTime.Parse(root[XML_ExpiryDate].InnerText);
        Name = root[XML_Name].InnerText;
        Company = root[XML_Company].InnerText;
        NumberOfUsers = int.Parse(root[XML_NumberOfUsers].InnerText);
        Products = root[XML_Products].InnerText;
        ID = root[XML_ID].InnerText;
        Email = root[XML_Email].InnerText;
        Trial = bool.Parse(root[XML_Trial].InnerText);
        Notes = root[XML_Notes].InnerText;
        LicensedToText = root[XML_LicensedToText].InnerText;
    }
}
