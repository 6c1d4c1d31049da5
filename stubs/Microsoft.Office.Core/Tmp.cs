// Stand-in for the Microsoft.Office.Core type library (first pass)
namespace Microsoft.Office.Core {
public class COMAddIn {}
public class COMAddIns {}
public class CommandBar {}
public class CommandBars {}
public class CommandBarButton {}
public class CommandBarComboBox {}
public class CommandBarControl {}
public class CommandBarControls {}
public class CommandBarPopup {}
public interface IAccessible {}
public interface ICTPFactory {}
public interface ICustomTaskPaneConsumer {}
public interface IRibbonControl {}
public interface IRibbonExtensibility {}
public interface IRibbonUI {}
public enum MsoBarPosition {
        msoBarTop,
    }
public,
        msoBarNoCustomize,
        msoButtonDown,
        msoButtonIconAndCaption,
        msoButtonCaption,
        msoControlPopup,
        msoControlButton,
    msoButtonIcon,
    msoButtonUp,
           msoBa,
        msoComboLabel,
    rNoChangeVisible,
        msoBarNoVerticalDock,
     enum MsoBarProtection {
        msoBarNoCustomize,
        msoButtonDown,
        m,
        msoButtonIconAndCaption,
        msoButtonCaption,
        msoControlPopup,
        msoControlButton,
    ,
        msoButtonIcon,
    soButtonUp,
          msoBarN,
        msoComboLabel,
    oChangeVisible,
        msoBarNoVerticalDock,
        msoBarNoChangeVisible,
        msoButtonDown,
        ms,
        msoButtonIconAndCaption,
        msoButtonCaption,
        msoControlPopup,
        msoControlButton,
    ,
        msoButtonIcon,
    oButtonUp,
     }
public enum,
        msoComboLabel,
     MsoButtonState {}
public enum MsoButtonStyle {
        msoButtonIconAndCaption,
        msoButtonCaption,
        msoControlPopup,
        msoControlButton,
    
        msoButtonIcon,
    }
public enum MsoComboStyle {
        msoComboLabel,
    }
public enum MsoControlType {
        msoControlPopup,
        msoControlButton,
    }
public enum MsoTriState {
        msoTrue,
        msoFalse,
    }
public class CustomTaskPane {}
}
namespace Microsoft.Office.Core { public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault); }
