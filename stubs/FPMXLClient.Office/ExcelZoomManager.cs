// Stand-in for FPMXLClient.Office.ExcelZoomManager, part of a library of the product that the repository does not hold:
// sets the zoom of the active window to 100% for the time of a using block, then puts the previous zoom back.
using System;

namespace FPMXLClient.Office
{
    public partial class ExcelZoomManager
    {
        private readonly dynamic _application;

        public ExcelZoomManager(object application)
        {
            _application = application;
        }

        public IDisposable SetZoomTo100()
        {
            dynamic window = _application == null ? null : _application.ActiveWindow;
            if (window == null)
            {
                return new ZoomRestorer(null, null);
            }
            object previousZoom = window.Zoom;
            window.Zoom = 100;
            return new ZoomRestorer(window, previousZoom);
        }

        private sealed class ZoomRestorer : IDisposable
        {
            private readonly dynamic _window;
            private readonly object _zoom;

            public ZoomRestorer(object window, object zoom)
            {
                _window = window;
                _zoom = zoom;
            }

            public void Dispose()
            {
                if (_window != null)
                {
                    _window.Zoom = _zoom;
                }
            }
        }
    }
}
