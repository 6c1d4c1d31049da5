// Stand-in for WPFUILayer.ViewModel.Messaging.MessageTypeGen, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel.Messaging
{
    public partial class MessageTypeGen
    {
        public static dynamic Generate(object closeDialogRequest, string token) => default;
        public static dynamic Generate(object eventItemChecked, string arg1, object arg2) => default;
    }
}
