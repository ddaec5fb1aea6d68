using System.Configuration;

namespace RalneVik.Library.Utilities
{
    /// <summary>
    /// Connection strings of the config file's connectionStrings section.
    /// </summary>
    public class GlobalVars
    {
        public static string strConn = ConfigurationManager.ConnectionStrings["strConn"].ConnectionString;
        public static string strTBWSAppConn = ConfigurationManager.ConnectionStrings["strTBWSAppConn"].ConnectionString;
    }
}
