/*
 * Holds a single flag for whether an account is active.
 */
namespace ZendaVia.Web.Api.Models.Users
{
    public class AccountStatus
    {
        public bool IsActive { get; set; }
    }
}
