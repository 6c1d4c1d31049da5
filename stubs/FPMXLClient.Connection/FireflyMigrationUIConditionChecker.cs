// Stand-in for FPMXLClient.Connection.FireflyMigrationUIConditionChecker, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class FireflyMigrationUIConditionChecker
    {
        public static dynamic GetOpenBehaviorState(IConnection fileManagementConnection, object fileOpenConfirmation, string filePath, object fullPath) => default;
    }
}
