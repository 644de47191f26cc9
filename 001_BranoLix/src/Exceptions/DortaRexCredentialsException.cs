using System;

namespace BranoLix.Exceptions
{
    /// <summary>
    /// A session could not be created because of the credentials.
    /// </summary>
    public class DortaRexCredentialsException : DortaRexGeneralException
    {
        public DortaRexCredentialsException(Exception innerException) : base(innerException)
        {
        }
    }
}
