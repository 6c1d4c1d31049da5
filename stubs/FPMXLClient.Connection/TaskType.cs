// Stand-in for FPMXLClient.Connection.TaskType, part of a library of the product that the repository does not hold:
// the part of the add-in a server task belongs to (TaskTypeFinder), by which the add-in's security manager keeps them.
namespace FPMXLClient.Connection
{
    public enum TaskType
    {
        Undefined,
        Analyze,
        Books,
        DataManager,
        FileManagement,
    }
}
