// Stand-in for FPMXLClient.Common.MessageCollection of the product's common library (not in the repository): the
// messages that the server returns for a planning function or sequence, shown in the planning log window.
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.Common
{
    public partial class MessageCollection
    {
        public enum ExecutionState { Success, Warnings, Error }

        public enum LogMessageType { Information, Success, Warning, Error }

        public class FireFlyLogMessage
        {
            public FireFlyLogMessage(LogMessageType type, int number, string text, string detail)
            {
                Type = type;
                Number = number;
                Text = text;
                Detail = detail;
            }

            public LogMessageType Type { get; private set; }

            public int Number { get; private set; }

            public string Text { get; private set; }

            public string Detail { get; private set; }
        }

        public List<string> Warnings { get; } = new List<string>();

        public List<FireFlyLogMessage> FireFlyLogList { get; } = new List<FireFlyLogMessage>();

        public bool HasErrors => FireFlyLogList.Any(m => m.Type == LogMessageType.Error);

        public bool HasWarnings => Warnings.Count > 0 || FireFlyLogList.Any(m => m.Type == LogMessageType.Warning);

        public string Summary => string.Join("\n", Warnings.Concat(FireFlyLogList.Select(m => m.Text)));

        public void AddLog(FireFlyLogMessage message)
        {
            FireFlyLogList.Add(message);
        }
    }
}
