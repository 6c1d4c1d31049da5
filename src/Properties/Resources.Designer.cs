//------------------------------------------------------------------------------
// Strongly typed access to the strings of Resources.resx.
//------------------------------------------------------------------------------

namespace FPMXLClient.Properties
{
    using System.Globalization;
    using System.Resources;

    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("FPMXLClient.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Connection_null
        {
            get { return ResourceManager.GetString("Connection_null", resourceCulture); }
        }

        internal static string EPMAfterResult
        {
            get { return ResourceManager.GetString("EPMAfterResult", resourceCulture); }
        }

        internal static string EPMBeforeResult
        {
            get { return ResourceManager.GetString("EPMBeforeResult", resourceCulture); }
        }

        internal static string EPMInsertCellRangeReturnOnColumn
        {
            get { return ResourceManager.GetString("EPMInsertCellRangeReturnOnColumn", resourceCulture); }
        }

        internal static string EPMInsertCellRangeReturnOnRow
        {
            get { return ResourceManager.GetString("EPMInsertCellRangeReturnOnRow", resourceCulture); }
        }

        internal static string EPMInternalError
        {
            get { return ResourceManager.GetString("EPMInternalError", resourceCulture); }
        }

        internal static string EPMReportOptionResult
        {
            get { return ResourceManager.GetString("EPMReportOptionResult", resourceCulture); }
        }

        internal static string FailedToGetReportDefinition
        {
            get { return ResourceManager.GetString("FailedToGetReportDefinition", resourceCulture); }
        }

        internal static string FirstParamNotValid
        {
            get { return ResourceManager.GetString("FirstParamNotValid", resourceCulture); }
        }

        internal static string FourthParamNotValid
        {
            get { return ResourceManager.GetString("FourthParamNotValid", resourceCulture); }
        }

        internal static string IDS_ADDIN_EVHOT_ERROR
        {
            get { return ResourceManager.GetString("IDS_ADDIN_EVHOT_ERROR", resourceCulture); }
        }

        internal static string SecondParamNotValid
        {
            get { return ResourceManager.GetString("SecondParamNotValid", resourceCulture); }
        }

        internal static string SelectColumnOrRowError
        {
            get { return ResourceManager.GetString("SelectColumnOrRowError", resourceCulture); }
        }

        internal static string SmallRangeError
        {
            get { return ResourceManager.GetString("SmallRangeError", resourceCulture); }
        }

        internal static string ThirdparamNotValid
        {
            get { return ResourceManager.GetString("ThirdparamNotValid", resourceCulture); }
        }

        internal static string TooBigReportDefinitionResult
        {
            get { return ResourceManager.GetString("TooBigReportDefinitionResult", resourceCulture); }
        }

        internal static string UDFConnectionNeeded
        {
            get { return ResourceManager.GetString("UDFConnectionNeeded", resourceCulture); }
        }

        internal static string UDFInvalidApplicationName
        {
            get { return ResourceManager.GetString("UDFInvalidApplicationName", resourceCulture); }
        }

        internal static string UDFInvalidDimensionName
        {
            get { return ResourceManager.GetString("UDFInvalidDimensionName", resourceCulture); }
        }

        internal static string UDFInvalidMemberName
        {
            get { return ResourceManager.GetString("UDFInvalidMemberName", resourceCulture); }
        }

        internal static string UDFInvalidPropertyName
        {
            get { return ResourceManager.GetString("UDFInvalidPropertyName", resourceCulture); }
        }

        internal static string UDFUnexpected
        {
            get { return ResourceManager.GetString("UDFUnexpected", resourceCulture); }
        }

        internal static string UDF_HLP_EPMCellContextDocument_INVALID_ACTIONNAME
        {
            get { return ResourceManager.GetString("UDF_HLP_EPMCellContextDocument_INVALID_ACTIONNAME", resourceCulture); }
        }

        internal static string UDF_HLP_EPMCellContextDocument_INVALID_CELL
        {
            get { return ResourceManager.GetString("UDF_HLP_EPMCellContextDocument_INVALID_CELL", resourceCulture); }
        }

        internal static string UDF_HLP_EPMCellContextDocument_INVALID_DIMENSIONMEMBER
        {
            get { return ResourceManager.GetString("UDF_HLP_EPMCellContextDocument_INVALID_DIMENSIONMEMBER", resourceCulture); }
        }

        internal static string UDF_HLP_EPMCellContextDocument_UPLOAD_DOCUMENT
        {
            get { return ResourceManager.GetString("UDF_HLP_EPMCellContextDocument_UPLOAD_DOCUMENT", resourceCulture); }
        }

        internal static string UDF_HLP_EPMCellContextDocument_VIEW_DOCUMENT
        {
            get { return ResourceManager.GetString("UDF_HLP_EPMCellContextDocument_VIEW_DOCUMENT", resourceCulture); }
        }
    }
}
