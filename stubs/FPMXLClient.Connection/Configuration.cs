// Stand-in for FPMXLClient.Connection.Configuration, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class Configuration
    {
        public dynamic Prompts { get; set; }
        public void SetUpAnswers(System.Collections.Generic.List<global::FPMXLClient.DataManager.Data.BPC10.Prompts.AnswerPrompt> answers) { }
    }
}
