/*
 * Shows a modal page for rating a repost, with a view model loaded from a RateRepostNavObject
 * through the MvvmCross loader. The page can close in two ways: the Skip toolbar item, which first
 * tries to submit a null rating for the repost, or a "CloseRateRepost" message from the view model
 * while the page is visible. Either way, closing pops this modal and then broadcasts
 * "PopAllModals" so that other listeners can close their own modals.
 */
namespace ValnoTro.Core.Forms.Pages;

using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels;
using ZendaVia.Web.Api.Models.RepostRequests;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class RateRepostPage : BaseContentPage<RateRepostViewModel>
{
    #region Private Properties

    /// <summary>
    /// This stays null when the parameterless constructor is used alone, and Skip then sends no
    /// rating.
    /// </summary>
    private readonly RateRepostNavObject? _rateRepostNavObject;

    #endregion

    #region Constructors

    public RateRepostPage()
    {
        InitializeComponent();

        ToolbarItems.Add(new ToolbarItem
        {
            Text = "Skip",
            Command = new MvxCommand(() =>
            {
                // Call modal close
                if (_rateRepostNavObject?.RepostRequest is not null)
                {
                    // Any exception from resolving the data source or from RateRepost is
                    // discarded, so Skip always goes on to close the page.
                    try
                    {
                        var repostReqDs = Mvx.IoCProvider!.Resolve<IRepostRequestDataSource>();
                        repostReqDs.RateRepost(
                            _rateRepostNavObject.RepostRequest.Id,
                            new RepostRating
                            {
                                Rating = null
                            });
                    }
                    catch (Exception)
                    {
                    }
                }

                // Null stands for "no sender", since Skip is not raised by the view model.
                CloseRateRepostCallback(null);
            })
        });
    }

    public RateRepostPage(RateRepostNavObject navObject) : this()
    {
        _rateRepostNavObject = navObject;

        // The bundle key "RateRepostNavObject" has to match the key the view model reads its
        // parameter from.
        var dict = new Dictionary<string, string>
        {
            { "RateRepostNavObject", JsonConvert.SerializeObject(navObject) }
        };
        var viewModelLoader = Mvx.IoCProvider!.Resolve<IMvxViewModelLoader>();
        ViewModel = (RateRepostViewModel)viewModelLoader.LoadViewModel(
            new MvxViewModelRequest(typeof(RateRepostViewModel), new MvxBundle(dict), null), null, null);
    }

    #endregion

    #region Lifecycle Methods

    protected override void OnAppearing()
    {
        MessagingCenter.Subscribe<RateRepostViewModel>(this, "CloseRateRepost", CloseRateRepostCallback);

        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        MessagingCenter.Unsubscribe<RateRepostViewModel>(this, "CloseRateRepost");

        base.OnDisappearing();
    }

    #endregion

    #region Event Handlers

    private async void CloseRateRepostCallback(RateRepostViewModel? obj)
    {
        try
        {
            await Navigation.PopModalAsync();
        }
        catch (Exception ex)
        {
            // A failed pop is reported to App Center with a description of the action, and the
            // method then continues.
            Microsoft.AppCenter.Crashes.Crashes.TrackError(
                ex,
                new Dictionary<string, string>
                {
                { "Action", "Failed to pop RateRepostPage via PopModalAsync" }
                });
        }

        // "PopAllModals" is sent whether or not the pop succeeded.
        MessagingCenter.Send(new BroadcastMessage(), "PopAllModals");
    }

    #endregion
}
