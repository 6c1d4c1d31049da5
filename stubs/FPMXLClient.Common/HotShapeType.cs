// Stand-in for FPMXLClient.Common.HotShapeType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public enum HotShapeType
    {
        Data,
        DataCell,
        EVDataCellHotShape,
        EVMemberHotShape,
        EVReportHotShape,
        Member,
        MemberCell,
        Report,
        ReportCell,
    }
}
