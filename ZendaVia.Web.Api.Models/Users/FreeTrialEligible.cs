/*
 * Holds a single flag for whether the user qualifies for a free trial.
 */
namespace ZendaVia.Web.Api.Models.Users
{
    public class FreeTrialEligible
    {
        public bool IsEligible { get; set; }
    }
}
