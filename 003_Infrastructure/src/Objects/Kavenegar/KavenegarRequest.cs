/*
 * Holds one receptor, sender and message for a single SMS, with optional Unix time.
 */
namespace Infrastructure.Objects.Kavenegar
{
    public class KavenegarRequest
    {
        public string receptor { get; set; }
        public string sender { get; set; }
        public string message { get; set; }
        public long? unixDateTime { get; set; }
    }
}
