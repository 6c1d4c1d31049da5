// Stand-in for the context of an action link (FPMXLClient.Connection.ActionLink.Context / ActionContext) of the product's
// action library (not in the repository): the model (cube) the action runs on and the members it is given.
namespace FPMXLClient.Actions.Data.Proxy
{
    public class ActionContext
    {
        public string Cube { get; set; }
        public global::FPMXLClient.ActionContextItem[] ContextItem { get; set; } = new global::FPMXLClient.ActionContextItem[0];
    }
}
