namespace ValnoTro.Core.Standard.Statics
{
    /// <summary>The sender of app-wide messages that no single view model owns.</summary>
    public class BroadcastMessage
    {
    }
}
