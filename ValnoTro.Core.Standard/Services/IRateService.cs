namespace ValnoTro.Core.Standard.Services
{
    /// <summary>Rating the app in the device's store, which the platform head provides.</summary>
    public interface IRateService
    {
        /// <summary>Opens the app's page in the store, where the member rates it.</summary>
        void RateApp();
    }
}
