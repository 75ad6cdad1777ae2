/*
 * Signature data with default-mail flags; ToString shows the title.
 */
namespace Solsalor.Core.Models
{
    public class Signature
    {
        public string Title { get; set; }
        public string Snippet { get; set; }
        public string TrackingPixel { get; set; }
        public string Id { get; set; }
        public string Email { get; set; }
        public string CampaignImage { get; set; }
        public bool IsDefaultNewMail { get; set; }
        public bool IsDefaultResponseMail { get; set; }

        public override string ToString()
        {
            return Title;
        }

        /// <summary>
        /// Concatenates without separators, so Title "A", Snippet "B", Id "1", Email "x", true and
        /// false give "AB1xTrueFalse"; TrackingPixel and CampaignImage do not affect the result.
        /// </summary>
        public string GetHashValue()
        {
            return Title + Snippet + Id + Email + IsDefaultNewMail.ToString() + IsDefaultResponseMail.ToString();
        }
    }
}
