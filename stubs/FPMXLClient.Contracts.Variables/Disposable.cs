// Stand-in for FPMXLClient.Contracts.Variables.Disposable, part of a library of the product that the repository does not hold.
// An IDisposable that runs the given action once, when it is disposed (src/ returns it to tear a context down).
using System;

namespace FPMXLClient.Contracts.Variables
{
    public sealed class Disposable : IDisposable
    {
        private Action _onDispose;

        public Disposable(Action onDispose)
        {
            _onDispose = onDispose;
        }

        public void Dispose()
        {
            Action onDispose = _onDispose;
            _onDispose = null;
            onDispose?.Invoke();
        }
    }
}
