// Stand-in for FPMXLClient.Office.Formatter.InputableCalculatedCellsFormatterFactory (product library): the IInputableCalculatedCellsFormatterFactory service that ObjectHelper registers.
namespace FPMXLClient.Office.Formatter
{
    public partial class InputableCalculatedCellsFormatterFactory : global::WPFUILayer.Interfaces.IInputableCalculatedCellsFormatterFactory
    {
    }
}
