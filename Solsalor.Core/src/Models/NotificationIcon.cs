/*
 * Declares an internal class with no members.
 */
namespace Solsalor.Core.Models
{
    class NotificationIcon
    {
    }
}
