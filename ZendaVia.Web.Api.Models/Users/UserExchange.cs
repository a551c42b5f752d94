/*
 * Whether a user can get an exchange; Yes and No each return a new instance with the flag set to
 * true or false.
 */
namespace ZendaVia.Web.Api.Models.Users
{
    public class UserExchange
    {
        public bool CanGetExchange { get; set; }

        public static UserExchange Yes()
        {
            return new UserExchange
            {
                CanGetExchange = true
            };
        }

        public static UserExchange No()
        {
            return new UserExchange
            {
                CanGetExchange = false
            };
        }
    }
}
