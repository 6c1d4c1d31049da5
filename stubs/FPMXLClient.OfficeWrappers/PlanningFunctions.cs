// Stand-in for FPMXLClient.OfficeWrappers.PlanningFunctions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OfficeWrappers
{
    public enum PlanningFunctions
    {
        Disaggregate,
        SPREAD,
        SpreadData,
        TREND,
        TrendData,
        WEIGHT,
        WeightData,
        Spread,
        Trend,
        Weight,
    }
}
