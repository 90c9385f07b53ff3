using System;

namespace Dravirix.TextLab.App
{
    /// <summary>
    /// An external program of a custom action failed; TextAction reports it as such.
    /// </summary>
    public class ExternalApplicationException : Exception
    {
        public ExternalApplicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
