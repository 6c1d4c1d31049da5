// Stand-in for the Microsoft.Office.Interop.Word type library (first pass)
namespace Microsoft.Office.Interop.Word {
public interface _Application {}
public interface _Document {}
public class Application {}
public class Document {}
public class Range {}
public enum WdAlertLevel {
        wdAlertsAll,
        wdAlertsMessageBox,
        wdAlertsNone,
    }
public class Window {}
public class Field {}
public class Table {}
}
