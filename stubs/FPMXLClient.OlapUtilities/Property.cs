// Stand-in for FPMXLClient.OlapUtilities.Property, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class Property
    {
        public string Caption { get; set; }
        public static dynamic CaptionPropertyGUID { get; set; }
        public static string DescriptionPropertyName { get; set; } = "DESCRIPTION";
        public static string IdDescriptionPropertyName { get; set; }
        public static string IdPropertyName { get; set; } = "ID";
        public bool IsTheDescriptionProperty() => default;
        public bool IsTheIdAndDescriptionProperty() => default;
        public bool IsTheIdProperty() => default;
        public string Name { get; set; }
        public string NameWithoutBrackets { get; set; }
        public dynamic Type { get; set; }
        public dynamic Value { get; set; }
    }
}
