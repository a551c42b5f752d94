namespace ValnoTro.Core.Standard.Services
{
    /// <summary>The app's operations on the device, which the platform head provides.</summary>
    public interface IAppService
    {
    }
}
