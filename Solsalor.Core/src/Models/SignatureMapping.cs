/*
 * Ties an account ID and name to new-mail and answer signature values plus a Signature object.
 */
namespace Solsalor.Core.Models
{
    public class SignatureMapping
    {
        public string Name { get; set; }
        public string Signature { get; set; }
        public string AnswerSignature { get; set; }
        public Signature SignatureObject { get; set; }
        public string AccountId { get; set; }
    }
}
