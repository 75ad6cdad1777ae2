/*
 * Data for a campaign: its snippet, image, title and identifier.
 */
namespace Solsalor.Core.Models
{
    public class Campaign
    {
        public string Snippet { get; set; }
        public string Image { get; set; }
        public string Title { get; set; }
        public string Id { get; set; }
    }
}
