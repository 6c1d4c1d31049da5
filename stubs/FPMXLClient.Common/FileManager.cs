// Stand-in for FPMXLClient.Common.FileManager, part of a library of the product that the repository does not hold:
// the Data Manager's prompt answers, as a response file (XML) and as the answers saved from the last runs, which
// the prompts offer again until they are cleared.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using FPMXLClient.DataManager.Data.BPC10.Prompts;

namespace FPMXLClient.Common
{
    public partial class FileManager
    {
        private static readonly Dictionary<string, string> _savedAnswers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static string GetSavedAnswer(string promptName)
        {
            lock (_savedAnswers)
                return promptName != null && _savedAnswers.TryGetValue(promptName, out var value) ? value : null;
        }

        public static void SaveAnswer(string promptName, string value)
        {
            lock (_savedAnswers)
                _savedAnswers[promptName] = value;
        }

        // Forgets the saved answers.
        public static bool ClearSelections()
        {
            lock (_savedAnswers)
                _savedAnswers.Clear();
            return true;
        }

        public static List<AnswerPrompt> DeserializeAnswers(string content) =>
            XElement.Parse(content).Elements("Answer").Select(a => new AnswerPrompt { Name = (string)a.Attribute("Name"), Value = a.Value }).ToList();

        public static string SerializeAnswers(object packageId, object answers) =>
            new XElement("Answers", new XAttribute("Package", packageId ?? string.Empty),
                ((answers as IEnumerable<AnswerPrompt>) ?? Enumerable.Empty<AnswerPrompt>()).Select(a => new XElement("Answer", new XAttribute("Name", a.Name ?? string.Empty), a.Value))).ToString();
    }
}
