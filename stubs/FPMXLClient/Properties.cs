// Stand-in for FPMXLClient.Properties, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient
{
    public partial class Properties
    {
        public enum Resources { Culture,
        FirstParamNotValid,
        EPMInsertCellRangeReturnOnRow,
        EPMInsertCellRangeReturnOnColumn,
        SecondParamNotValid,
        EPMInternalError,
        EPMReportOptionResult,
        UDFUnexpected,
        Connection_null,
        SelectColumnOrRowError,
        SmallRangeError,
        UDF_HLP_EPMCellContextDocument_INVALID_ACTIONNAME,
        UDF_HLP_EPMCellContextDocument_UPLOAD_DOCUMENT,
        UDF_HLP_EPMCellContextDocument_VIEW_DOCUMENT,
        UDF_HLP_EPMCellContextDocument_INVALID_CELL,
        UDF_HLP_EPMCellContextDocument_INVALID_DIMENSIONMEMBER,
        EPMBeforeResult,
        EPMAfterResult,
        ThirdparamNotValid,
        FourthParamNotValid,
        IDS_ADDIN_EVHOT_ERROR,
        TooBigReportDefinitionResult,
        FailedToGetReportDefinition,
        UDFConnectionNeeded,
        UDFInvalidApplicationName,
        UDFInvalidDimensionName,
        UDFInvalidMemberName,
        UDFInvalidPropertyName,
    }
    }
}
