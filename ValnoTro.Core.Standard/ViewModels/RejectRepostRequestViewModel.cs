/*
 * Rejects the pending repost request passed in by navigation, sending the reason the member typed.
 * While the reason is written, it shows the request's image, name and genre. InitFromBundle fills
 * _repostRequest. The display properties read it null-safely, but RejectCommand reads its Id
 * directly, so the bundle must hold a RepostRequestNavObject before the command runs. After a
 * successful call the page is told to close.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.RepostRequests;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>Rejects a repost request, with the reason the submitter is told.</summary>
    public class RejectRepostRequestViewModel : BaseViewModel
    {
        private readonly IRepostRequestDataSource _repostRequestDataSource;
        /// <summary>
        /// Null until InitFromBundle finds a RepostRequestNavObject in the bundle.
        /// </summary>
        private RepostRequest _repostRequest;
        private string _rejectReason;

        public RejectRepostRequestViewModel(IRepostRequestDataSource repostRequestDataSource)
        {
            _repostRequestDataSource = repostRequestDataSource;
            RejectCommand = new MvxAsyncCommand(async () =>
            {
                // RejectReason is sent as typed, and it is null if the box was never edited; it is
                // not checked here.
                var reject = new RejectRepostRequest { RejectedReason = RejectReason };
                if (await RunApiAsync(() => _repostRequestDataSource.RejectRequest(_repostRequest.Id, reject)))
                {
                    // Sent only when RunApiAsync reports success, so after a failure the page
                    // stays open with the reason still in place.
                    MessagingCenter.Send(this, "CloseRejectRepostRequest");
                }
            });
        }

        public string TargetImageUrlFull => _repostRequest?.TargetImageUrlFull;

        public string TargetName => _repostRequest?.TargetName;

        public string TargetGenre => _repostRequest?.TargetGenre;

        public string RejectReason
        {
            get => _rejectReason;
            set => SetProperty(ref _rejectReason, value);
        }

        public IMvxAsyncCommand RejectCommand { get; }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            if (parameters.Data.TryGetValue(nameof(RepostRequestNavObject), out var json))
            {
                _repostRequest = JsonConvert.DeserializeObject<RepostRequestNavObject>(json)?.RepostRequest;
            }
        }
    }
}
