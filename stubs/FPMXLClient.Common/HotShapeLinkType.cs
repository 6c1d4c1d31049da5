// Stand-in for FPMXLClient.Common.HotShapeLinkType, part of a library of the product that the repository does not hold:
// where a quick link's target is: a file of the server's file store, or a file outside it. The add-in marks a link to a
// file the user picked on disk Local (ShapesManager.SetHotShapeFilePath) and opens it as External (ShapesManagerExecutor.GetEvHotFile).
namespace FPMXLClient.Common
{
    public enum HotShapeLinkType
    {
        BPC10,
        External,
        Local = External,
    }
}
