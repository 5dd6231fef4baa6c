/*
 * Keeps user-defined attributes in one process-wide instance, reached through
 * GetUserDefinedAttributeManager, which the attribute reader and writer both use. Attributes sit
 * in a two-level dictionary, mapping instance id to title to attribute, and a title appears at
 * most once per instance. Adding or deleting raises an event carrying the instance id, while the
 * clear methods change data without raising any event.
 */
using System;
using System.Collections.Generic;

namespace MIROVIA.SView.SViewExtension.UserDefinedAttribute
{
    public class SUserDefinedAttributeManager
    {
        /// <summary>
        /// Created on the first request and never replaced afterwards.
        /// </summary>
        private static SUserDefinedAttributeManager _suserDefinedAttributeManager = null;
        public event AddUserDefinedAttributeHandler addUserDefinedAttributeEvent;
        public event DeleteUserDefinedAttributeHandler deleteUserDefinedAttributeEvent;
        //====================================//
        //Sub Attribute Manager
        //====================================//
        //key: instance id
        //value: list of attributes of the instance
        private Dictionary<Int32, Dictionary<string, SUserDefinedAttribute>> dicInstancesAttributes =
            new Dictionary<Int32, Dictionary<string, SUserDefinedAttribute>>();
        //======================================
        public static SUserDefinedAttributeManager GetUserDefinedAttributeManager()
        {
            // Lazy creation: the first caller builds the instance, and later callers get the same
            // object.
            if (_suserDefinedAttributeManager == null)
            {
                _suserDefinedAttributeManager = new SUserDefinedAttributeManager();
            }
            return _suserDefinedAttributeManager;
        }
        //=====================================//
        // Functions about instance attribute~
        //=====================================//
        public void AddInstanceAttribute(Int32 instanceId, string strAttributeTitle, string strAtrributeValue)
        {
            Dictionary<string, SUserDefinedAttribute> dicInstanceAttribute;
            //Find if the instance attributes exist
            if (dicInstancesAttributes.ContainsKey(instanceId))
            {
                dicInstanceAttribute = dicInstancesAttributes[instanceId];
            }
            else
            {
                // The first attribute for an instance creates that instance's inner dictionary.
                dicInstanceAttribute = new Dictionary<string, SUserDefinedAttribute>();
                dicInstancesAttributes.Add(instanceId, dicInstanceAttribute);
            }
            //Find if the attribute exist in the instance attribute dictionary
            SUserDefinedAttribute instanceAttribute;
            // For an existing title only the value changes, keeping the type fields and object id
            // set when it was first added: adding "Color"="red" and then "Color"="blue" leaves one
            // entry holding "blue".
            if (dicInstanceAttribute.ContainsKey(strAttributeTitle))
            {
                instanceAttribute = dicInstanceAttribute[strAttributeTitle];
                instanceAttribute.attributeValue = strAtrributeValue;
            }
            else
            {
                instanceAttribute = new SUserDefinedAttribute();
                // Entries made here are always marked as instance attributes of the instance
                // subtype.
                instanceAttribute.attributeType = SUserDefinedAttribute.enumAttributeType.ATTRIBUTE_TYPE_INSTANCE;
                instanceAttribute.attributeSubType = SUserDefinedAttribute.enumAttributeSubType.ATTRIBUTE_SUBTYPE_INSTANCE;
                instanceAttribute.objectID = instanceId;
                instanceAttribute.attributeTitle = strAttributeTitle;
                instanceAttribute.attributeValue = strAtrributeValue;
                dicInstanceAttribute.Add(strAttributeTitle, instanceAttribute);
            }
            // Raised for both new and updated attributes, after the dictionary has changed.
            if(addUserDefinedAttributeEvent != null)
            addUserDefinedAttributeEvent(instanceId);

        }
        //Get all the attributes of one instance by instance Id
        public Dictionary<string, SUserDefinedAttribute> GetInstanceAttributes(Int32 instanceId)
        {
            if (dicInstancesAttributes.ContainsKey(instanceId))
            {
                // Returns the live inner dictionary, so changes callers make affect stored data
                // without raising events; returns null when the instance has no attributes.
                return dicInstancesAttributes[instanceId];
            }
            else
                return null;
        }
        //Get Attribute
        public string GetInstanceAttribute(Int32 iInstanceId, string strPropertyName)
        {
            if (dicInstancesAttributes.ContainsKey(iInstanceId))
            {
                if (dicInstancesAttributes[iInstanceId].ContainsKey(strPropertyName))
                {
                    return dicInstancesAttributes[iInstanceId][strPropertyName].attributeValue;
                }
                else
                    return "";
            }
            else
            {
                // A missing instance or title also returns an empty string, so callers cannot tell
                // those cases apart from a stored empty value.
                return "";
            }
        }
        //Delete instance attribute
        public void DeleteInstanceAttribute(Int32 iInstanceId, string strPropertyName)
        {
            if (dicInstancesAttributes.ContainsKey(iInstanceId))
            {
                if (dicInstancesAttributes[iInstanceId].ContainsKey(strPropertyName))
                {
                    dicInstancesAttributes[iInstanceId].Remove(strPropertyName);
                }
                // Raised whenever the instance is known, even if the title was not present.
                if(deleteUserDefinedAttributeEvent != null)
                deleteUserDefinedAttributeEvent(iInstanceId);
            }
        }
        //return all the instances attributes
        public Dictionary<Int32, Dictionary<string, SUserDefinedAttribute>> GetInstancesAttributes()
        {
            return dicInstancesAttributes;
        }
        //Clear all the attributes of one instance
        public void ClearInstanceAttributes(Int32 instanceId)
        {
            if (dicInstancesAttributes.ContainsKey(instanceId))
            {
                // Leaves the emptied entry in place, so GetInstanceAttributes then returns an
                // empty dictionary rather than null, and the writer still emits the instance with
                // only its id.
                dicInstancesAttributes[instanceId].Clear();
            }
        }
        //Clear all instances attributes
        public void Clear()
        {
            // No delete event is raised here.
            dicInstancesAttributes.Clear();
        }
    }
}
