using M3DCLI;

namespace MIROVIA.SView.SViewExtension.UserDefinedAttribute
{
    public class SUserDefinedAttribute
    {
        public enum enumAttributeType
        {
            ATTRIBUTE_TYPE_INSTANCE = 0,  //Instance attribute
            ATTRIBUTE_TYPE_MODEL = 1,     //Model/PMI/Annotation attribute
        }
        public enum enumAttributeSubType
        {
            ATTRIBUTE_SUBTYPE_INSTANCE = 0,
            ATTRIBUTE_SUBTYPE_MODEL = 1,
            ATTRIBUTE_SUBTYPE_PMI = 2,
            ATTRIBUTE_SUBTYPE_ANNOTATION = 3,
            ATTRIBUTE_SUBTYPE_HOTSPOT = 4,
        }
        //========================================
        public enumAttributeType attributeType { get; set; }
        public enumAttributeSubType attributeSubType { get; set; }
        //return or set instance id
        public int objectID { get; set; }
        //return or set attribute title
        public string attributeTitle { get; set; }
        //return or set attribute value
        public string attributeValue { get; set; }
    }
}
