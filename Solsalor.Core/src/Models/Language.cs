/*
 * Describes a language by name, language code and image.
 */
namespace Solsalor.Core.Models
{
    public class Language
    {
        public string Name { get; set; }
        public string LanguageCode { get; set; }
        public string Image { get; set; }
    }
}
