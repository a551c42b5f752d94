/*
 * Sort keys for user lists, such as best match, followers, cost or reposts today; None is the zero
 * value.
 */
namespace ZendaVia.Web.Api.Models.Users.Params
{
    public enum UserSortEnum
    {
        None,
        Recommended,
        BestMatch,
        Name,
        Created,
        LastRepost,
        LastLogin,
        Followers,
        Cost,
        ResponseRate,
        ApprovalRate,
        RepostsToday
    }
}
