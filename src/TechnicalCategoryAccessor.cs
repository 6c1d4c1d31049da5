namespace FPMXLClient
{
    /// <summary>
    /// Accessor to define the UserDeFinedFunctuions given by  technical category
    /// </summary>
    public class TechnicalCategoryAccessor : ITechnicalCategoryAccessor
    {
        /// <summary>
        /// User defined functions implementation from technical category 
        /// </summary>
        static private IEPMUserDefinedFunctions _functions = new TechnicalCategory();
        /// <summary>
        /// Set the user defined functions
        /// </summary>
        /// <param name="functions"></param>
        static internal void SetUserDefinedFunctions(IEPMUserDefinedFunctions functions)
        {
            _functions = functions;
        }
        /// <summary>
        /// Get All user defined functions implementation
        /// </summary>
        /// <returns></returns>
        public static IEPMUserDefinedFunctions GetAccessor()
        {
            return _functions;
        }
        /// <summary>
        /// Getsthe  user defined functions 
        /// </summary>
        public IEPMUserDefinedFunctions Accessor
        {
            get { return _functions; }
        }
    }
}
