/*
 * Pairs a reCAPTCHA user response string with the v2 variant that produced it, either checkbox or
 * invisible.
 */
namespace ZendaVia.Web.Api.Models.Account
{
    public enum RecaptchaVersionEnum
    {
        V2Checkbox,
        V2Invisible
    }

    public class RecaptchaUserResponse
    {
        public RecaptchaVersionEnum RecaptchaVersion { get; set; }
        public string UserResponse { get; set; }
    }
}
