/*
 * Kinds of drop target in report management: None, or a dimension, page header, row or column.
 */
namespace FPMXLClient.TaskPane.ReportManagement
{
    public enum DropType
    {
        None,
        Dimension,
        PageHeader,
        Row,
        Column
    }
}
