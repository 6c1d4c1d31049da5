// Stand-in for FPMXLClient.Connection.Firefly.Variables.Variable, part of a library of the product that the repository does not hold.
// This part keeps the dimension whose members the variable takes (FireflyConnection.bw.cs).
namespace FPMXLClient.Connection.Firefly.Variables
{
    public partial class Variable
    {
        public string Dimension { get; set; }
    }
}
