using System.IO;

namespace EVSATO.akkOmi
{
    /// <summary>
    /// Gives the report's standard texts, each kept as name.txt in the configuration folder.
    /// </summary>
    public class StandardTextProvider
    {
        public string GetStandardText(string name)
        {
            return File.ReadAllText(Path.Combine(ConfigFileManager.ConfigFolder, name + ".txt"));
        }
    }
}
