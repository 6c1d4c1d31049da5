// Stand-in for FPMXLClient.Common.ActionLinkSet, part of a library of the product that the repository does not hold.
// This part reads an action-link set that a web page pushes (EPMAddInAutomation.PushActionsByValue):
//   <ActionLinkSet ShowBPFSidePanel="false">
//     <Property Name="..." Type="..." Value="..." />
//     <ActionLink Name="RefreshActiveWorkBook" Type="TARGET" AppSet="SAMPLE" Model="Finance" Launched="true">
//       <Member Dimension="Entity" Id="US" />
//     </ActionLink>
//   </ActionLinkSet>
// (Name: the action, Type: a value of Actions.Data.Proxy.ActionLinkType), and makes the model action links, each with the
// executor that the executor factory builds for its kind of action (none for an action the factory does not know).
using System;
using System.Linq;
using System.Xml.Linq;
using FPMXLClient.Actions.Data.Proxy;
using Property = FPMXLClient.Actions.Data.Model.Property;
using FPMXLClient.Connection;

namespace FPMXLClient.Common
{
    public partial class ActionLinkSet
    {
        public static ActionLinkSet FromXml(string actionLinkSetXml)
        {
            if (string.IsNullOrWhiteSpace(actionLinkSetXml))
                return null;
            var root = XElement.Parse(actionLinkSetXml);
            var set = new ActionLinkSet
            {
                ShowBPFSidePanel = (bool?)root.Attribute("ShowBPFSidePanel") ?? false,
                Properties = root.Elements("Property").Select(p => new Property { Name = (string)p.Attribute("Name"), Type = (string)p.Attribute("Type"), Value = (string)p.Attribute("Value") }).ToArray(),
            };
            foreach (var element in root.Elements("ActionLink"))
            {
                ActionLink actionLink = ActionLinkFactory.BuildActionLink((string)element.Attribute("Name"), (bool?)element.Attribute("Launched") ?? false,
                    Enum.TryParse((string)element.Attribute("Type"), out ActionLinkType type) ? type : ActionLinkType.TARGET,
                    (string)element.Attribute("AppSet"), (string)element.Attribute("Model"));
                actionLink.Context.ContextItem = element.Elements("Member")
                    .Select(m => new global::FPMXLClient.ActionContextItem { DimName = (string)m.Attribute("Dimension"), MemberName = (string)m.Attribute("Id") }).ToArray();
                set.ActionLink.Add(actionLink);
            }
            return set;
        }

        // The action links with their executors, built by the factory (an ActionLinkExecutorFactory) for each kind of action.
        public global::FPMXLClient.Actions.Data.Model.IActionLink[] ToModelActionLinks(object arg0)
        {
            foreach (var actionLink in ActionLink)
                actionLink.ActionLinkExecutor = BuildExecutor(arg0, actionLink);
            return ActionLink.Cast<global::FPMXLClient.Actions.Data.Model.IActionLink>().ToArray();
        }

        private static ActionLinkExecutor BuildExecutor(object factory, ActionLink actionLink)
        {
            var build = factory?.GetType().GetMethods().FirstOrDefault(m => (m.Name == "BuildTarget" || m.Name == "BuildRelated")
                && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == actionLink.GetType());
            return build?.Invoke(factory, new object[] { actionLink }) as ActionLinkExecutor;
        }
    }
}
