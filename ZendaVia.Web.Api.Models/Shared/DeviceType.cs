/*
 * Platform of a device, Android or iOS, as used by DeviceRegistration.
 */
namespace ZendaVia.Web.Api.Models.Shared
{
    public enum DeviceType
    {
        Android,
        iOS
    }
}
