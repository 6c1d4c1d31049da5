// Stand-in for FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewPreferences, part of a library of the product
// that the repository does not hold: renaming a dimension caption in the kept dimension preferences.
namespace FPMXLClient.OlapUtilities.CurrentViewUtilities
{
    public partial class CurrentViewPreferences
    {
        private readonly System.Collections.Generic.Dictionary<string, string> _dimensionCaptions = new System.Collections.Generic.Dictionary<string, string>();

        public bool SetDimensionCaption(string currentCaption, string newCaption)
        {
            if (string.IsNullOrEmpty(currentCaption) || newCaption == null) return false;
            _dimensionCaptions[currentCaption] = newCaption;
            return true;
        }
    }
}
