/*
 * A title and text pair shown as an alert; the parameterless constructor leaves both null.
 */
namespace ValnoTro.Core.Standard.Models
{
    public class UserMessage
    {
        public UserMessage()
        {
        }

        public UserMessage(string title, string message)
        {
            Title = title;
            Message = message;
        }

        public string Title { get; set; }
        public string Message { get; set; }
    }
}
