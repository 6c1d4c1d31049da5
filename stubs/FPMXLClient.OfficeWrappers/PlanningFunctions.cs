// Stand-in for FPMXLClient.OfficeWrappers.PlanningFunctions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OfficeWrappers
{
    public enum PlanningFunctions
    {
        Disaggregate,
        SpreadData,
        TrendData,
        WeightData,
        // The names the ribbon and the API use for the same three functions.
        SPREAD = SpreadData,
        TREND = TrendData,
        WEIGHT = WeightData,
        Spread = SpreadData,
        Trend = TrendData,
        Weight = WeightData,
    }
}
