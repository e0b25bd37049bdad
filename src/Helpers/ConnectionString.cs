/*
 * Exposes the umbracoDbDSN connection string from configuration, which DataRepository uses for
 * each log insert; a missing entry throws on access.
 */
using System.Configuration;

namespace DaldaTia.Helpers
{
    public class ConnectionString
    {
        public static string UmbracoData
        {
            get
            {
                return ConfigurationManager.ConnectionStrings["umbracoDbDSN"].ConnectionString;
            }
        }
    }
}
