namespace AppwizRemote
{
    /// <summary>
    /// One installed program, as a row of the list in Window1
    /// </summary>
    public class RegKey
    {
        public string Name { get; set; }
        public string UninstallString { get; set; }
    }
}
