namespace ValnoTro.Core.Standard.Services
{
    /// <summary>What the running build and device say of themselves.</summary>
    public interface IBuildInfoService
    {
        string GetVersionNumber();
        string DeviceName();
    }
}
