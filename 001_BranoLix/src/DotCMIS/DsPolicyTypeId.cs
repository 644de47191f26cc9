using DotCMIS.Enums;

namespace BranoLix.DotCMIS
{
    /// <summary>
    /// The policy object type and the property ids of a sharing policy.
    /// </summary>
    public enum DsPolicyTypeId
    {
        [CmisValue("cmis:policy")]
        CmisPolicy,
        [CmisValue("ds:password")]
        DataspacePasswordPolicy,
        [CmisValue("ds:validUntil")]
        DataspaceValidUntilPolicy
    }
}
