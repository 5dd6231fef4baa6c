/*
 * Holds one attribute entry: a checked flag, two name strings, a corresponding field and a
 * LanguageOpt.
 */
namespace MIROVIA.SView.Plugin.FileCommand
{
    public class AttributeData
    {
        public bool Checked { get; set; }
        public string ChiName { get; set; }
        public string EngName { get; set; }
        public string CorresField { get; set; }
        public LanguageOpt Language { get; set; }
    }
}
