// Stand-in for the Microsoft.Office.Interop.PowerPoint type library (first pass)
namespace Microsoft.Office.Interop.PowerPoint {
public interface _Application {}
public interface _Presentation {}
public class Application {}
public class Presentation {}
public enum PpAlertLevel {
        ppAlertsAll,
        ppAlertsNone,
    }
public class Table {}
public enum PpSlideLayout {
        ppLayoutBlank,
    }
public class DocumentWindow {}
}
