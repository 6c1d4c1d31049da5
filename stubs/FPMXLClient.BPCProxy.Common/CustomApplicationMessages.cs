// Stand-in for FPMXLClient.BPCProxy.Common.CustomApplicationMessages, part of a library of the product that the repository does not hold.
// The messages that an add-in call answers to the web page that made it: WrapException puts an error's message (and
// those of its inner errors) in them; the page reads them as XML (SerializeHelper).
using System;
using System.Collections.Generic;

namespace FPMXLClient.BPCProxy.Common
{
    public partial class CustomApplicationMessages
    {
        public List<string> ErrorMessages { get; set; } = new List<string>();

        public static dynamic WrapException(object comEx)
        {
            var messages = new CustomApplicationMessages();
            for (var error = comEx as Exception; error != null; error = error.InnerException)
                messages.ErrorMessages.Add(error.Message);
            return messages;
        }
    }
}
