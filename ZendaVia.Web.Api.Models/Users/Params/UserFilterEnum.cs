/*
 * User list filter: none, or only users accepting submissions.
 */
namespace ZendaVia.Web.Api.Models.Users.Params
{
    public enum UserFilterEnum
    {
        None,
        AcceptingSubmissions
    }
}
