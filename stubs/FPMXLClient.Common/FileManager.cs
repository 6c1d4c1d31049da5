// Stand-in for FPMXLClient.Common.FileManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class FileManager
    {
        public static bool ClearSelections() => default;
        public static System.Collections.Generic.List<global::FPMXLClient.DataManager.Data.BPC10.Prompts.AnswerPrompt> DeserializeAnswers(string content) => default;
        public static string SerializeAnswers(object packageId, object arg1) => default;
    }
}
