/*
 * Declares how to prompt for a user's old and new passwords, returned as out values beside a bool,
 * and how to report an exception raised while changing a password.
 */
using System;
using FPMXLClient.BPCProxy;
using FPMXLClient.Connection;
using FPMXLClient.Context;
using FPMXLClient.Office;

namespace FPMXLClient.Utils {
    public interface IBOEChangePasswordService {
        bool GetPassword(string user, out string oldPassword, out string newPassword);
        void ExceptionWhileChangingPassword(Exception ex);
    }
}
