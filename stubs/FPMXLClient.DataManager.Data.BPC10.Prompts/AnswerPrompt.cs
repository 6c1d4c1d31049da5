// Stand-in for FPMXLClient.DataManager.Data.BPC10.Prompts.AnswerPrompt, part of a library of the product that the repository does not hold:
// a prompt of a package (its name, kind and question, as the server gives them) with the answer given to it.
using System;

namespace FPMXLClient.DataManager.Data.BPC10.Prompts
{
    public partial class AnswerPrompt
    {
        public string Name { get; set; }
        public string Kind { get; set; }
        public string Question { get; set; }
        public string Value { get; set; }
    }
}
