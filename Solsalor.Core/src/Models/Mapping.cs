/*
 * Links a signature or campaign to a mail client, with a hash and file names; Type says which of
 * the two it describes.
 */
using System;

namespace Solsalor.Core.Models
{
    public class Mapping
    {
        public string Title { get; set; }
        public string Id { get; set; }
        public string SignatureId { get; set; }
        public string EmailClient { get; set; }
        public MappingType Type { get; set; }
        public string Hash { get; set; }
        public string Filename { get; set; }
        public string MappingFilename { get; set; }

    }
}
