// Stand-in for WPFUILayer.View.Converters.QueryTechnicalNameConverter, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.View.Converters
{
    public partial class QueryTechnicalNameConverter
    {
        public QueryTechnicalNameConverter() {  }
        public object Convert(string queryName, System.Type arg1, object arg2, System.Globalization.CultureInfo currentCulture) => default;
    }
}
