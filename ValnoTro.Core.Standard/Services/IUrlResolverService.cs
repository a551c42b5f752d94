namespace ValnoTro.Core.Standard.Services
{
    /// <summary>Opens the part of the app that a link points at.</summary>
    public interface IUrlResolverService
    {
        void HandleUrl(string url);
    }
}
