/*
 * Pairs a short message with a complete one.
 */
namespace Talsarix.ExtensionWrapper.Models
{
    public class ErrorMessage
    {
        public string message { set; get; }
        public string completeMessage { set; get; }

        public ErrorMessage() { }

        /// <summary>
        /// One text fills both fields; the parameterless constructor leaves both null.
        /// </summary>
        public ErrorMessage(string message)
        {
            this.message = message;
            this.completeMessage = message;
        }

        public ErrorMessage(string message, string completeMessage)
        {
            this.message = message;
            this.completeMessage = completeMessage;
        }
    }
}
