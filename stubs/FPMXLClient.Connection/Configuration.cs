// Stand-in for FPMXLClient.Connection.Configuration, part of a library of the product that the repository does not hold:
// the prompts of a Data Manager package (or package link) and their answers.
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.DataManager.Data.BPC10.Prompts;

namespace FPMXLClient.Connection
{
    public partial class Configuration
    {
        public List<AnswerPrompt> Prompts { get; } = new List<AnswerPrompt>();

        // Answers the prompts that the answers name.
        public void SetUpAnswers(List<AnswerPrompt> answers)
        {
            foreach (var answer in answers ?? new List<AnswerPrompt>())
                foreach (var prompt in Prompts.Where(p => p.Name == answer.Name))
                    prompt.Value = answer.Value;
        }

        public List<AnswerPrompt> BuildAnswers() => Prompts.Select(p => new AnswerPrompt { Name = p.Name, Value = p.Value }).ToList();
    }
}
