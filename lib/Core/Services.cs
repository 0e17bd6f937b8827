/*
 * Gives application code its loggers through LogManager, one shared logger per name.
 */
using Galbemex.Core.Diagnostics.Log;

namespace Galbemex.Core
{
    /// <summary>
    /// Application-wide services.
    /// </summary>
    public static class Services
    {
        public static Logger GetLogger(string name)
        {
            return LogManager.GetLogger(name);
        }
    }
}
