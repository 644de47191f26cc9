// Stand-in for the DotCMIS client library: the enums that the callers use and their CMIS values.
using System;
using System.Reflection;

namespace DotCMIS.Enums
{
    [AttributeUsage(AttributeTargets.Field)]
    public class CmisValueAttribute : Attribute
    {
        public CmisValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    public static class CmisValue
    {
        public static string GetCmisValue(Enum value)
        {
            return value.GetType().GetField(value.ToString())?.GetCustomAttribute<CmisValueAttribute>()?.Value;
        }
    }

    /// <summary>
    /// This stub defines only the document and folder base types, while DotCMIS also has
    /// relationship and policy.
    /// </summary>
    public enum BaseTypeId
    {
        [CmisValue("cmis:document")]
        CmisDocument,
        [CmisValue("cmis:folder")]
        CmisFolder
    }

    public enum VersioningState
    {
        [CmisValue("none")]
        None,
        [CmisValue("checkedout")]
        CheckedOut
    }
}
