namespace ValnoTro.Core.Standard.Models
{
    /// <summary>The player's state; Ended comes first, so nothing is playing until a track starts.</summary>
    public enum PlayStateEnum
    {
        Ended,
        Loading,
        Playing,
        Paused,
        Error
    }
}
