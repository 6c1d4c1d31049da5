// Stand-in for the element type of ReportDefinition.Member.propertyParams (XML-serialization class of a report
// definition), part of a library of the product that the repository does not hold: one property filter of a member,
// with the fields src/ reads. The type's own name is not in src/; this one names what it holds.
namespace FPMXLClient.ReportManagement.ReportDefinition
{
    public class PropertyParam
    {
        public string propertyName { get; set; }
        public string @operator { get; set; }
        public string value { get; set; }
        public string highValue { get; set; }
    }
}
