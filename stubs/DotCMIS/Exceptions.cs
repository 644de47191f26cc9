// Stand-in for the DotCMIS client library: the failures that the callers catch or map.
using System;

namespace DotCMIS.Exceptions
{
    public class CmisBaseException : Exception
    {
        public CmisBaseException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class CmisObjectNotFoundException : CmisBaseException
    {
        public CmisObjectNotFoundException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class CmisNotSupportedException : CmisBaseException
    {
        public CmisNotSupportedException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class CmisRuntimeException : CmisBaseException
    {
        public CmisRuntimeException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class CmisPermissionDeniedException : CmisBaseException
    {
        public CmisPermissionDeniedException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class CmisConnectionException : CmisBaseException
    {
        public CmisConnectionException(string message, Exception innerException = null) : base(message, innerException) { }
    }
}
