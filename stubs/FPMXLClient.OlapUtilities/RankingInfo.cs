// Stand-in for FPMXLClient.OlapUtilities.RankingInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class RankingInfo
    {
        public RankingInfo(IOlapApplication application, global::FPMXLClient.Common.IOfficeDocument officeDocument) {  }
        public dynamic Application { get; set; }
        public dynamic Count { get; set; }
        public bool IsValid() => default;
        public System.Collections.Generic.List<Member> Members { get; set; } = new System.Collections.Generic.List<Member>();
        public bool PerformRankingBeforeFiltering { get; set; }
        public dynamic RankingMode { get; set; }
        public void Reset() { }
        public global::FPMXLClient.ReportManagement.STATIC_SORTING StaticRanking { get; set; }
        public bool UseRankingInfo { get; set; }
    }
}
