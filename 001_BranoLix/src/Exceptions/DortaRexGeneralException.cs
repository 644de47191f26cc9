using System;

namespace BranoLix.Exceptions
{
    /// <summary>
    /// Wraps a failure of a repository call; the failure stays the InnerException, so a caller
    /// maps it with GetDortaRexError().
    /// </summary>
    public class DortaRexGeneralException : Exception
    {
        public DortaRexGeneralException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }
}
