/*
 * Device registration data: install and device ids, free-form info, an Android or iOS DeviceType,
 * and an endpoint string.
 */
using System;
using ZendaVia.Web.Api.Models.Shared;

namespace ZendaVia.Web.Api.Models.Account
{
    public class DeviceRegistration
    {
        public String InstallId { get; set; }
        public string DeviceId { get; set; }
        public string Info { get; set; }
        public DeviceType DeviceType  { get; set; }
        public string Endpoint { get; set; }
    }
}
