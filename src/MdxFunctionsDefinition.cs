/*
 * Builds a lookup of MDX function call patterns for the MDX editor, keyed by function name. Two
 * static tables, BasicFunctions and AdvancedFunctions, hold rows of name, call pattern and
 * category label. The labels are read from resources once, when the class is initialized, and
 * Categories lists them with the all-categories label first. The first read of DefinitionMap
 * creates the dictionary and passes both tables through PopulateDefinitionMap, basic rows before
 * advanced ones, so each name's patterns keep that order. Later reads return the same dictionary
 * without rebuilding it.
 */
using System;
using System.Collections.Generic;

namespace FPMXLClient
{
    /// <summary>
    /// Repository of MDX functions definition
    /// Based on the MSDN documentation <a href="http://msdn.microsoft.com/en-us/library/ms145539.aspx"> http://msdn.microsoft.com/en-us/library/ms145539.aspx</a>
    /// </summary>
    namespace Forms.MdxEditor
    {
        /// <summary>
        /// Every member is static, so all state lives at type level and instances carry none.
        /// Static field initializers run in textual order, so the label fields are assigned before
        /// Categories, BasicFunctions and AdvancedFunctions read them. If a table were moved above
        /// the label fields, its category cells and the matching Categories entries would hold
        /// null, because a static string field read before its initializer runs still has its
        /// default value. The three FUNCTION_ indices only name the column positions 0, 1 and 2
        /// used in both tables.
        /// </summary>
        public class MdxFunctionsDefinition
        {
            /// <summary>
            /// String for All Categories (label for category)
            /// </summary>
            private static string _AllCategory = FPMXLClient.Common.Properties.Resources.CustomMembersNodeAll;
            /// <summary>
            /// String for Statistical Category (label for category)
            /// </summary>
            private static string _StatisticalCategory = FPMXLClient.Common.Properties.Resources.CustomMembersNodeStatistical;
            /// <summary>
            /// String for Navigation Category (label for category)
            /// </summary>
            private static string _NavigationCategory = FPMXLClient.Common.Properties.Resources.CustomMembersNodeNavigation;
            /// <summary>
            /// String for Value Category (label for category)
            /// </summary>
            private static string _ValueCategory = FPMXLClient.Common.Properties.Resources.CustomMembersNodeValue;
            /// <summary>
            /// String for Time Category (label for category)
            /// </summary>
            private static string _TimeCategory = FPMXLClient.Common.Properties.Resources.CustomMembersNodeTime;
            /// <summary>
            /// String for Sorting Category (label for category)
            /// </summary>
            private static string _SortingCategory = FPMXLClient.Common.Properties.Resources.CustomMembersNodeSorting;
            /// <summary>
            /// String for Set Category (label for category)
            /// </summary>
            private static string _SetCategory = FPMXLClient.Common.Properties.Resources.CustomMembersNodeSet;
            /// <summary>
            /// String for String Category (label for category)
            /// </summary>
            private static string _StringCategory = FPMXLClient.Common.Properties.Resources.CustomMembersNodeString;
            /// <summary>
            /// String for Others Category (label for category)
            /// </summary>
            private static string _OtherCategory = FPMXLClient.Common.Properties.Resources.CustomMembersNodeOther;
            /// <summary>
            /// String for Metadata Category (label for category)
            /// </summary>
            private static string _MetadataCategory = FPMXLClient.Common.Properties.Resources.CustomMembersNodeMetaData;
            /// <summary>
            /// String for KPI Category (label for category)
            /// </summary>
            private static string _KPICategory = FPMXLClient.Common.Properties.Resources.CustomMembersNodeKPI;
            /// <summary>
            /// String for UI Category (label for category)
            /// </summary>
            private static string _UICategory = FPMXLClient.Common.Properties.Resources.CustomMembersNodeUI;
            /// <summary>
            /// Returns the label for All Categories
            /// </summary>
            public static string AllCategory
            {
                // Returns the label captured when the type was initialized, the same string placed
                // first in Categories. Each resource lookup for a label happens only once, so a
                // later change to what the resource property returns, such as a different UI
                // culture, changes neither this value nor the category cells already stored in the
                // tables.
                get
                {
                    // No row in either function table uses this label as its category, so it
                    // appears only here and as the first entry of Categories, never as a table
                    // row's category.
                    return _AllCategory;
                }
            }
            /// <summary>
            /// Contains the definition of all MDX functions
            /// </summary>
            private static Dictionary<string, List<string>> _definitionMap = null;
            /// <summary>
            /// Lists all available Categories
            /// </summary>
            public static string[] Categories = {_AllCategory, 
                                                    _StatisticalCategory,
                                                    _NavigationCategory,
                                                    _ValueCategory,
                                                    _TimeCategory,
                                                    _SortingCategory,
                                                    _SetCategory,
                                                    _StringCategory,
                                                    _OtherCategory,
                                                    _MetadataCategory,
                                                    _KPICategory,
                                                    _UICategory};

            /// <summary>
            /// Index of the function name in functions definition columns
            /// </summary>
            public static int FUNCTION_NAME = 0;
            /// <summary>
            /// Index of the function parameters in definition columns
            /// The function parameters are a format pattern in which {0} stands for the function name
            /// e.g: {0}( «Set»[, «Numeric Expression»] )
            /// </summary>
            public static int FUNCTION_PARAMETERS = 1;
            /// <summary>
            /// Index of the function category in functions definition columns
            /// categories are: Navigation, Statistical,...
            /// </summary>
            public static int FUNCTION_CATEGORY = 2;
            /// <summary>
            /// List of basic functions
            /// Function Name, function parameters, category
            /// </summary>
            public static string[,] BasicFunctions = {
                                                 //Function Name, function parameters, category
                                                 { "AVG", "{0}( «Set»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "COUNT", "«Set».{0}", _StatisticalCategory },
                                                 { "COUNT", "{0}( «Set»[, EXCLUDEEMPTY | INCLUDEEMPTY] )", _StatisticalCategory },
                                                 { "DISTINCTCOUNT", "{0}( «Set» )", _StatisticalCategory },
                                                 { "SUM", "{0}( «Set»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "MAX", "{0}( «Set»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "MEDIAN", "{0}( «Set»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "MIN", "{0}( «Set»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "AGGREGATE", "{0}( «Set»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 
                                                 { "MEMBERS", "«Hierarchy».{0}", _NavigationCategory},
                                                 { "MEMBERS", "«Level».{0}", _NavigationCategory},
                                                 { "CURRENTMEMBER", "«Hierarchy».{0}", _NavigationCategory},
                                                 { "PARENT", "«Member».{0}", _NavigationCategory},
                                                 { "ANCESTOR", "{0}( «Member», «Level» )", _NavigationCategory},
                                                 { "ANCESTOR", "{0}( «Member», «Distance» )", _NavigationCategory},
                                                 { "CHILDREN", "«Member».{0}", _NavigationCategory},
                                                 { "DESCENDANTS", "{0}( «Member»[, «Level»[, «Desc_flags»]] )", _NavigationCategory},
                                                 { "DESCENDANTS", "{0}( «Member», «Distance»[, «Desc_flags»] )", _NavigationCategory},
                                                 { "FIRSTCHILD", "«Member».{0}", _NavigationCategory},
                                                 { "LASTCHILD", "«Member».{0}", _NavigationCategory},
                                                 { "FIRSTSIBLING", "«Member».{0}", _NavigationCategory},
                                                 { "LASTSIBLING", "«Member».{0}", _NavigationCategory},
                                                 { "LEAVES", "{0}( [ «Dimension» ] )", _NavigationCategory},
                                                 { "LAG", "«Member».{0}( «Numeric Expression» )", _NavigationCategory},
                                                 { "LEAD", "«Member».{0}( «Numeric Expression» )", _NavigationCategory},
                                                 { "PREVMEMBER", "«Member».{0}", _NavigationCategory},
                                                 { "NEXTMEMBER", "«Member».{0}", _NavigationCategory},
                                                 
                                                 
                                                 { "IIF", "{0}( «Logical Expression», «object»,  «object» )", _ValueCategory},
                                                 { "ISEMPTY", "{0}( «Value Expression» )", _ValueCategory},
                                                 { "PROPERTIES", "«Member».{0}( «String Expression»[, TYPED] )", _NavigationCategory },
                                                 
                                                 
                                                 { "YTD", "{0}( [«Member»] )", _TimeCategory},
                                                 { "PERIODSTODATE", "{0}( [«Level»[, «Member»] ] )", _TimeCategory},
                                                 { "PARALLELPERIOD", "{0}( [«Level»[, «Numeric Expression»[, «Member»] ] ] )", _TimeCategory},
                                                 { "LASTPERIODS", "{0}( «Index»[, «Member»] )", _TimeCategory},
                                                 { "OPENINGPERIOD", "{0}( [«Level»[, «Member»] ] )", _TimeCategory},
                                                 { "CLOSINGPERIOD", "{0}( [«Level»[, «Member»] ] )", _TimeCategory},
                                                 
                                                 { "ORDER", "{0}( «Set», {{«String Expression» | «Numeric Expression»}}[, ASC | DESC | BASC | BDESC] )", _SortingCategory},
                                                 { "HIERARCHIZE", "{0}( «Set»[, POST] )", _SortingCategory},
                                                 { "TOPCOUNT", "{0}( «Set», «Count»[, «Numeric Expression»] )", _SortingCategory},
                                                 { "BOTTOMCOUNT", "{0}( «Set», «Count»[, «Numeric Expression»] )", _SortingCategory},
                                                 { "TOPSUM", "{0}( «Set», «Value», «Numeric Expression» )", _SortingCategory},
                                                 { "BOTTOMSUM", "{0}( «Set», «Value», «Numeric Expression» )", _SortingCategory},
                                                 { "TOPPERCENT", "{0}( «Set», «Percentage», «Numeric Expression» )", _SortingCategory},
                                                 { "BOTTOMPERCENT", "{0}( «Set», «Percentage», «Numeric Expression» )", _SortingCategory},
                                                 { "RANK", "{0}( «Tuple», «Set» )", _SortingCategory },
                                                 
                                                 { "GENERATE", "{0}( «Set1», «Set2»[, ALL] )", _SetCategory },
                                                 { "ALLMEMBERS", "«Level».{0}", _SetCategory },
                                                 { "ALLMEMBERS", "«Hierarchy».{0}", _SetCategory },
                                                 { "CROSSJOIN", "{0}( «Set1», «Set2» )", _SetCategory },
                                                 { "NONEMPTY", "{0}( «Set1», «Set2» )", _SetCategory },
                                                 { "NONEMPTYCROSSJOIN", "{0}( «Set1», «Set2»[, «Set3»...][, «Crossjoin Count»] )", _SetCategory },
                                                 { "EXISTS", "{0}( «Set1», «Set2» )", _SetCategory },

                                             };

            /// <summary>
            /// List of Advanced functions
            /// Function Name, function parameters, category
            /// </summary>
            public static string[,] AdvancedFunctions = {
                                                 //Function Name, function parameters, category
                                                 { "COALESCEEMPTY", "{0}( «Numeric Expression»[, «Numeric Expression»...] )", _StatisticalCategory  },
                                                 { "CORRELATION", "{0}( «Set», «Numeric Expression»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "COVARIANCE", "{0}( «Set», «Numeric Expression»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "COVARIANCEN", "{0}( «Set», «Numeric Expression»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "LINREGINTERCEPT", "{0}( «Set», «Numeric Expression»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "LINREGPOINT", "{0}( «Numeric Expression», «Set», «Numeric Expression»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "LINREGR2", "{0}( «Set», «Numeric Expression»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "LINREGSLOPE", "{0}( «Set», «Numeric Expression»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "LINREGVARIANCE", "{0}( «Set», «Numeric Expression»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "ROLLUPCHILDREN", "{0}( «Member», «String Expression» )", _StatisticalCategory },
                                                 { "STDDEV", "{0}( «Set»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "STDDEVP", "{0}( «Set»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "STDEV", "{0}( «Set»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "STDEVP", "{0}( «Set»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "VAR", "{0}( «Set»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "VARIANCE", "{0}( «Set»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "VARIANCEP", "{0}( «Set»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "VARP", "{0}( «Set»[, «Numeric Expression»] )", _StatisticalCategory },
                                                 { "VISUALTOTALS", "{0}( «Set», «Pattern» )", _StatisticalCategory },
                                                 
                                                 { "ANCESTORS", "{0}( «Member», «Distance» )", _NavigationCategory },
                                                 { "ANCESTORS", "{0}( «Member», «Level» )", _NavigationCategory },
                                                 { "ASCENDANTS", "{0}( «Member» )", _NavigationCategory },
                                                 { "COUSIN", "{0}( «Member1», «Member2» )", _NavigationCategory },
                                                 { "CURRENT", "«Set».{0}", _NavigationCategory },
                                                 { "CURRENTORDINAL", "«Set».{0}", _NavigationCategory },
                                                 { "DATAMEMBER", "«Member».{0}", _NavigationCategory },
                                                 { "DEFAULTMEMBER", "«Hierarchy».{0}", _NavigationCategory },
                                                 { "ISANCESTOR", "{0}( «Member1»,«Member2» )", _NavigationCategory },
                                                 { "ISGENERATION", "{0}( «Member»,«Numeric Expression» )", _NavigationCategory },
                                                 { "ISLEAF", "{0}( «Member» )", _NavigationCategory },
                                                 { "ISSIBLING", "{0}( «Member1»,«Member2» )", _NavigationCategory },
                                                 { "LINKMEMBER", "{0}( «Member», «Hierarchy» )", _NavigationCategory },
                                                 { "LOOKUPCUBE", "{0}( «Cube Name», «Numeric Expression» )", _NavigationCategory },
                                                 { "SIBLINGS", "«Member».{0}", _NavigationCategory },
                                                 
                                                 { "MEMBERVALUE", "«Member».{0}", _ValueCategory },
                                                 { "VALIDMEASURE", "{0}( «Tuple» )", _ValueCategory },
                                                 { "VALUE", "«Tuple».{0}", _ValueCategory },
                                                 
                                                 { "QTD", "{0}( [«Member»] )", _TimeCategory },
                                                 { "WTD", "{0}( [«Member»] )", _TimeCategory },
                                                 { "MTD", "{0}( [«Member»] )", _TimeCategory },
                                                 
                                                 { "ADDCALCULATEDMEMBERS", "{0}( «Set» )", _SetCategory },
                                                 { "DISTINCT", "{0}( «Set» )", _SetCategory },
                                                 { "EXCEPT", "{0}( «Set1», «Set2»[, ALL] )", _SetCategory },
                                                 { "EXTRACT", "{0}( «Set», «Dimension»[, «Dimension»...] )", _SetCategory },
                                                 { "FILTER", "{0}( «Set», «Search Condition» )", _SetCategory },
                                                 { "HEAD", "{0}( «Set»[, «Numeric Expression»] )", _SetCategory },
                                                 { "INTERSECT", "{0}( «Set1», «Set2»[, ALL] )", _SetCategory },
                                                 { "MEASUREGROUPMEASURES", "{0}( «String Expression» )", _SetCategory },
                                                 { "STRIPCALCULATEDMEMBERS", "{0}( «Set» )", _SetCategory },
                                                 { "SUBSET", "{0}( «Set», «Start»[, «Count»] )", _SetCategory },
                                                 { "TAIL", "{0}( «Set»[, «Count»] )", _SetCategory },
                                                 { "UNION", "{0}( «Set1», «Set2»[, ALL] )", _SetCategory },
                                                 { "UNORDER", "{0}( «Set» )", _SetCategory },
                                                 
                                                 { "GENERATE", "{0}( «Set», «String Expression»[, «Delimiter»] )", _StringCategory },
                                                 { "MEMBERTOSTR", "{0}( «Member» )", _StringCategory },
                                                 { "NAMETOSET", "{0}( «Member Name» )", _StringCategory },
                                                 { "SETTOSTR", "{0}( «Set» )", _StringCategory },
                                                 { "STRTOMEMBER", "{0}( «String Expression» )", _StringCategory },
                                                 { "STRTOSET", "{0}( «String Expression» )", _StringCategory },
                                                 { "STRTOTUPLE", "{0}( «String Expression» )", _StringCategory },
                                                 { "STRTOVALUE", "{0}( «String Expression» )", _StringCategory },
                                                 { "TUPLETOSTR", "{0}( «Tuple» )", _StringCategory },
                                                 
                                                 { "AXIS", "{0}( «Numeric Expression» )", _MetadataCategory },
                                                 { "COUNT", "«Tuple».{0}", _MetadataCategory },
                                                 { "HIERARCHY", "«Level».{0}", _MetadataCategory },
                                                 { "HIERARCHY", "«Member».{0}", _MetadataCategory },
                                                 { "LEVEL", "«Member».{0}", _MetadataCategory },
                                                 { "LEVELS", "«Hierarchy».{0}( «Numeric Expression» )", _MetadataCategory },
                                                 { "LEVELS.COUNT", "«Hierarchy».{0}", _MetadataCategory },
                                                 { "NAME", "«Member».{0}", _MetadataCategory },
                                                 { "NAME", "«Hierarchy».{0}", _MetadataCategory },
                                                 { "NAME", "«Level».{0}( Level )", _MetadataCategory },
                                                 { "ORDINAL", "«Level».{0}", _MetadataCategory },
                                                 { "UNIQUENAME", "«Hierarchy».{0}", _MetadataCategory },
                                                 { "UNIQUENAME", "«Member».{0}", _MetadataCategory },
                                                 { "UNIQUENAME", "«Level».{0}", _MetadataCategory },
                                                 
                                                 { "KPICURRENTTIMEMEMBER", "{0}( «String Expression» )", _KPICategory },
                                                 { "KPIGOAL", "{0}( «String Expression» )", _KPICategory },
                                                 { "KPISTATUS", "{0}( «String Expression» )", _KPICategory },
                                                 { "KPITREND", "{0}( «String Expression» )", _KPICategory },
                                                 { "KPIVALUE", "{0}( «String Expression» )", _KPICategory },
                                                 { "KPIWEIGHT", "{0}( «String Expression» )", _KPICategory },
                                                 
                                                 { "CALCULATIONCURRENTPASS", "{0}()", _OtherCategory },
                                                 { "CALCULATIONPASSVALUE", "{0}( «Numeric Expression», «Pass Value»[[, «Access Flag»], ALL] )", _OtherCategory },
                                                 { "ITEM", "«Tuple».{0}( «Numeric Expression» )", _OtherCategory },
                                                 { "ITEM", "«Set».{0}( «String Expression»[, «String Expression»...] | «Index» )", _OtherCategory },
                                                 { "PREDICT", "{0}( «Mining Model Name», «Numeric Expression» )", _OtherCategory },
                                                 { "SETTOARRAY", "{0}( «Set»[, «Set»...][, «Numeric Expression»] )", _OtherCategory },
                                                 
                                                 { "DRILLDOWNLEVEL", "{0}( «Set»[, «Level» ] )", _UICategory },
                                                 { "DRILLDOWNLEVEL", "{0}( «Set»[, , «Index»] )", _UICategory },
                                                 { "DRILLDOWNLEVELBOTTOM", "{0}( «Set», «Count»[, [«Level»][, «Numeric Expression»] ] )", _UICategory },
                                                 { "DRILLDOWNLEVELTOP", "{0}( «Set», «Count»[, [«Level»][, «Numeric Expression»] ] )", _UICategory },
                                                 { "DRILLDOWNMEMBER", "{0}( «Set1», «Set2»[, RECURSIVE] )", _UICategory },
                                                 { "DRILLDOWNMEMBERBOTTOM", "{0}( «Set1», «Set2», «Count»[, [«Numeric Expression»] [, RECURSIVE] ] )", _UICategory },
                                                 { "DRILLDOWNMEMBERTOP", "{0}( «Set1», «Set2», «Count»[, [«Numeric Expression»] [, RECURSIVE] ] )", _UICategory },
                                                 { "DRILLUPLEVEL", "{0}( «Set»[, «Level»] )", _UICategory },
                                                 { "DRILLUPMEMBER", "{0}( «Set1», «Set2» )", _UICategory },
                                                 { "TOGGLEDRILLSTATE", "{0}( «Set1», «Set2»[, RECURSIVE] )", _UICategory },

                                             };
            /// <summary>
            /// Populates the MDX function definition map
            /// </summary>
            /// <param name="functionDefinitions">Functions definitions which will be added to definition map</param>
            public static void PopulateDefinitionMap(string[,] functionDefinitions)
            {
                // GetUpperBound(0) gives the index of the last row, so the <= comparison visits
                // every row exactly once. For a two-row table the bound is 1 and i takes 0 and 1.
                // A table declared with zero rows has an upper bound of -1, the loop body never
                // runs, and the map is left unchanged. Only the name and pattern columns are read.
                // The category column is ignored, so the map records no category, and rows that
                // differ only in category collapse into one key.
                for( int i = 0; i <= functionDefinitions.GetUpperBound(0); i++)
                {
                    // The name becomes the dictionary key. The dictionary uses the default string
                    // comparer, which is case-sensitive, so "COUNT" and "Count" would be separate
                    // keys; every name in both tables is upper case, so lookups must be upper case
                    // too. A dotted name such as "LEVELS.COUNT" is stored as one key, not split. A
                    // null name makes ContainsKey throw ArgumentNullException.
                    string name = functionDefinitions[i, FUNCTION_NAME];
                    // The pattern is stored unformatted, so the {0} placeholder and the doubled
                    // braces in the ORDER pattern stay as written. Formatting "{0}( «Set»[,
                    // «Numeric Expression»] )" with "AVG" yields "AVG( «Set»[, «Numeric
                    // Expression»] )". Formatting the ORDER pattern turns each {{ and }} into a
                    // single literal brace around its expression choice.
                    string param = functionDefinitions[i, FUNCTION_PARAMETERS];
                    // Starts as null but is assigned on both branches below, so by the Add call it
                    // always refers to the list stored under this name.
                    List<string> paramList = null;
                    // Requires _definitionMap to be non-null. The DefinitionMap getter creates the
                    // dictionary before calling this method, but a direct call before any read of
                    // DefinitionMap throws NullReferenceException here. Names that occur in more
                    // than one row take this branch from their second row on: overloaded names
                    // such as ANCESTOR, DESCENDANTS and DRILLDOWNLEVEL, and names found in both
                    // tables, such as GENERATE and COUNT.
                    if (_definitionMap.ContainsKey(name))
                    {
                        // The list fetched here is the same object held in the dictionary, so
                        // appending to it below updates the map entry without storing the list
                        // again.
                        paramList = _definitionMap[name];
                    }
                    else
                    {
                        // A fresh list is made only the first time a name is seen. Every list in
                        // the map therefore comes from this branch, and each holds at least one
                        // pattern once its first row has been processed.
                        paramList = new List<string>();
                        // The empty list is registered before the pattern is added. Because the
                        // dictionary holds a reference to it, the Add after the if/else fills the
                        // stored entry on both branches. Add cannot hit a duplicate key here,
                        // because ContainsKey has just returned false for this name.
                        _definitionMap.Add(name, paramList);
                    }
                    // Appending keeps row order within a name. For example, BasicFunctions adds
                    // "«Set».{0}" and then "{0}( «Set»[, EXCLUDEEMPTY | INCLUDEEMPTY] )" under
                    // COUNT, and AdvancedFunctions later adds "«Tuple».{0}", so
                    // DefinitionMap["COUNT"] holds three patterns in that order. No check is made
                    // for repeats: identical rows store identical patterns, and passing a table
                    // that was already loaded appends each of its patterns a second time.
                    paramList.Add(param);
                }
            }
            
            /// <summary>
            /// returns the MDX function definition map
            /// </summary>
            public static Dictionary<string, List<string>> DefinitionMap
            {
                // Builds the map lazily, so resource-based tables and dictionary work are deferred
                // until a caller first needs the definitions. After that, each read is a null
                // check and a return.
                get
                {
                    // The field is null only before the first read, because nothing in this class
                    // sets it back to null. Once the map is built, later reads skip straight to
                    // the return.
                    if (_definitionMap == null)
                    {
                        // The dictionary is assigned to the field before it is populated, because
                        // PopulateDefinitionMap writes through _definitionMap instead of taking
                        // the dictionary as a parameter.
                        _definitionMap = new Dictionary<string, List<string>>();
                        // Basic rows go in first, so for any name present in both tables the basic
                        // patterns come first in its list. GENERATE gets the set-category form
                        // "{0}( «Set1», «Set2»[, ALL] )" at index 0.
                        PopulateDefinitionMap(BasicFunctions);
                        // Advanced rows go in second and extend lists created by the basic pass.
                        // This places the string-category form "{0}( «Set», «String Expression»[,
                        // «Delimiter»] )" at index 1 under GENERATE, and it creates fresh keys for
                        // names found only here, such as KPIGOAL or TOGGLEDRILLSTATE.
                        PopulateDefinitionMap(AdvancedFunctions);
                    }
                    // The live dictionary is returned, not a copy. Every caller gets the same
                    // instance, and any entries added or lists changed through it are seen by all
                    // later reads of this property.
                    return _definitionMap;
                }
            }
            
        }
    }
}
