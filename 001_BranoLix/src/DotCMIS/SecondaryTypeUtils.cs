/*
 * Collects an object's secondary type ids as strings from its cmis:secondaryObjectTypeIds
 * property. It returns an empty list when the property is absent or has no values.
 */
using DotCMIS.Client;
using System.Collections.Generic;
using System.Linq;

namespace BranoLix.DotCMIS
{
    public static class SecondaryTypeUtils
    {
        public static List<string> GetSecondaryTypeValues(ICmisObject uploadedObject) 
        {
            List<string> secondaryTypeValues = new List<string>();
            foreach (IProperty currentProperty in uploadedObject.Properties.Where(currentProperty => currentProperty.Id == "cmis:secondaryObjectTypeIds"))
            {
                // Values is null when the property is unset, so such a property adds nothing.
                if (currentProperty.Values != null)
                {
                    secondaryTypeValues.AddRange(currentProperty.Values.Select(currentValue => currentValue.ToString()));
                }
            }
            return secondaryTypeValues;
        }
    }
}
