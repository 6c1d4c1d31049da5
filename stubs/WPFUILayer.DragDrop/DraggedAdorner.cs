// Stand-in for WPFUILayer.DragDrop.DraggedAdorner, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.DragDrop
{
    public partial class DraggedAdorner
    {
        public DraggedAdorner(global::FPMXLClient.ElementContainerViewModel elementContainerViewModel, System.Windows.DataTemplate dragDropMoveTemplate, object topLevelGrid, System.Windows.Documents.AdornerLayer reportAdornerLayer) {  }
        public System.Windows.IInputElement AdornedElement { get; set; }
        public void Detach() { }
        public object DragDropData { get; set; }
        public void SetPosition(System.Windows.Point arg0) { }
        public object SourceType { get; set; }
        public void UpdateTemplate(System.Windows.DataTemplate dragDropMoveTemplate) { }
        public System.Windows.Visibility Visibility { get; set; }
    }
}
