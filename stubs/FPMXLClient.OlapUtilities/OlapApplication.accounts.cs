// Stand-in for FPMXLClient.OlapUtilities.OlapApplication and Member (the product's OLAP library, not in the repository): what an account's
// type (INC income, EXP expense, AST asset, LEQ liability or equity; LocalServer.xml) tells the functions: an amount of one of
// these types is scaled (EVGTS), an account whose rise is unfavourable (expense, liability) turns a variance's sign (EVBET).
using System;
using System.Linq;

namespace FPMXLClient.OlapUtilities
{
    public partial class OlapApplication
    {
        private string AccountType(string account) => (TryGetMemberInfo(account, GetAccountDimension()))?.AccountType;

        public bool CanBeScaled(object iD) => new[] { "INC", "EXP", "AST", "LEQ" }.Contains(AccountType(iD as string), StringComparer.OrdinalIgnoreCase);

        public bool IsNegativeAccount(string account) => new[] { "EXP", "LEQ" }.Contains(AccountType(account), StringComparer.OrdinalIgnoreCase);
    }

    public partial class Member
    {
        // The account's type, as the model gives it (null for a member of another dimension).
        internal string AccountType { get; set; }
    }
}
