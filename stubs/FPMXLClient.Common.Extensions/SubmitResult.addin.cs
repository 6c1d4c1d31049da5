// Stand-in for FPMXLClient.Common.Extensions.SubmitResult, part of a library of the product that the repository does not hold:
// src/ hands it out to automation callers as an OlapUtilities._SubmitResult.
using System;

namespace FPMXLClient.Common.Extensions
{
    public partial class SubmitResult : global::FPMXLClient.OlapUtilities._SubmitResult
    {
    }
}
