// Stand-in for WPFUILayer.ViewModel.Messaging.MessageTypeGen of the product's WPF UI library (not in the
// repository): builds the token under which a view model sends or listens for a message of the messenger.
namespace WPFUILayer.ViewModel.Messaging
{
    public partial class MessageTypeGen
    {
        public static string Generate(object messageType, string token)
        {
            return Generate(messageType, token, null);
        }

        public static string Generate(object messageType, string token, object detail)
        {
            return messageType + "|" + token + (detail == null ? string.Empty : "|" + detail);
        }
    }
}
