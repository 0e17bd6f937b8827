using System;

namespace Galbemex.Services.GalbemexUpdate.Lib.Exceptions
{
    /// <summary>
    /// Component download settings could not be stored.
    /// </summary>
    public class SettingsException : Exception
    {
        public SettingsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
