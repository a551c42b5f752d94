using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.ViewModels.Base;
using ZendaVia.Web.Api.Models.RepostRequests;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>A repost on a member's profile; on one's own, the member may remove it where the plan allows.</summary>
    public class RepostItemViewModel : PlayableItemViewModel
    {
        public RepostItemViewModel(IAudioService audioService, RepostRequest repostRequest, bool isOwnProfile, bool isFree)
            : base(audioService, repostRequest.Track)
        {
            RepostRequest = repostRequest;
            IsOwnProfile = isOwnProfile;
            IsFree = isFree;
        }

        public RepostRequest RepostRequest { get; }

        public bool IsOwnProfile { get; }

        /// <summary>The member has no paid plan, which removing reposts takes.</summary>
        public bool IsFree { get; }

        public bool CanRemove => IsOwnProfile && !IsFree;
    }
}
