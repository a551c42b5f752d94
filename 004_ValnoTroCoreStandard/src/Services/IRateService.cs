namespace ValnoTro.Core.Standard.Services
{
    /// <summary>Rating the app in the device's store, which the platform head provides.</summary>
    public interface IRateService
    {
    }
}
