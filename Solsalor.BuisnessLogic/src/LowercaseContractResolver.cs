/*
 * Makes Newtonsoft.Json write every property name in lower case, e.g. MailAccounts as
 * mailaccounts.
 */
using Newtonsoft.Json.Serialization;

namespace Solsalor.BuisnessLogic
{
    public class LowercaseContractResolver : DefaultContractResolver
    {
        protected override string ResolvePropertyName(string propertyName)
        {
            return propertyName.ToLower();
        }
    }
}
