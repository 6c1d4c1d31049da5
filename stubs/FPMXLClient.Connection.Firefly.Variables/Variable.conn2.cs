// Stand-in for FPMXLClient.Connection.Firefly.Variables.Variable, part of a library of the product that the repository does not hold.
// This part keeps the text (caption) of the variable.
namespace FPMXLClient.Connection.Firefly.Variables
{
    public partial class Variable
    {
        public string Text { get; set; }
    }
}
