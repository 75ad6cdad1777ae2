/*
 * Three states an image status can take: empty, warning or checkmark.
 */
namespace Solsalor.Core.Enums
{
    public enum ImageStatusEnum
    {
        Empty,
        Warning,
        Checkmark
    }
}
