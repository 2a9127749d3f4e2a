using System.IO;
using System.Reflection;

namespace AppwizRemote
{
    /// <summary>
    /// The license text that the About window shows, embedded in the program
    /// </summary>
    public static class AppLicense
    {
        public static string GetAppLicense()
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("AppwizRemote.LICENSE"))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
