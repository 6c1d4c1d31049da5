// Stand-in for FPMXLClient.Connection.ODBOConnection (the product's connection library, not in the repository):
// loading the metadata of a cube on demand; the local replacement of the server has it at hand, so the load
// only records which cube was asked for.
namespace FPMXLClient.Connection
{
    public partial class ODBOConnection
    {
        public void LoadMetaData(string cubeName, bool loadDimensionsAndHierarchies, bool isBigVolumeMode)
        {
            SetActiveApplicationName(cubeName);
        }
    }
}
