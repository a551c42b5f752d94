/*
 * Edits the member's genre list. Initialize loads the genres offered by the API, appends the Other
 * option and fills the list from the member's current genres. A genre is added from the picked
 * option or, under Other, from typed text, but only if it is non-blank and not already listed; the
 * collection's change event keeps the add and save states current. Saving sends all the genres
 * and, on success, closes the page with the tutorial flag from the bundle.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>The member's genres: picked from the API's list, or typed in under "Other", then saved.</summary>
    public class ConfigureGenresViewModel : BaseViewModel
    {
        public const string OtherGenre = "Other...";

        private readonly IAccountDataSource _accountDataSource;
        private bool _showTutorial;
        private IList<string> _availableGenres = new List<string>();
        private string _selectedGenreOption;
        private string _customGenre;

        public ConfigureGenresViewModel(IAccountDataSource accountDataSource)
        {
            _accountDataSource = accountDataSource;
            // Any change to the list, including the clear and refill in Initialize, re-evaluates
            // whether saving and adding are allowed.
            Genres.CollectionChanged += (sender, e) =>
            {
                RaisePropertyChanged(nameof(CanSave));
                RaisePropertyChanged(nameof(CanAdd));
            };
            AddGenreCommand = new MvxCommand(AddGenre);
            RemoveGenreCommand = new MvxCommand<GenreItemViewModel>(item => Genres.Remove(item));
            SaveCommand = new MvxAsyncCommand(SaveAsync);
        }

        public ObservableCollection<GenreItemViewModel> Genres { get; } = new ObservableCollection<GenreItemViewModel>();

        public IList<string> AvailableGenres
        {
            get => _availableGenres;
            private set => SetProperty(ref _availableGenres, value);
        }

        public string SelectedGenreOption
        {
            get => _selectedGenreOption;
            set
            {
                if (SetProperty(ref _selectedGenreOption, value))
                {
                    RaisePropertyChanged(nameof(ShowCustomGenre));
                    RaisePropertyChanged(nameof(CanAdd));
                }
            }
        }

        public bool ShowCustomGenre => SelectedGenreOption == OtherGenre;

        public string CustomGenre
        {
            get => _customGenre;
            set
            {
                if (SetProperty(ref _customGenre, value))
                {
                    RaisePropertyChanged(nameof(CanAdd));
                }
            }
        }

        /// <summary>
        /// Duplicates are found ignoring case after trimming, so with Rock listed, typing " rock "
        /// under Other cannot be added.
        /// </summary>
        public bool CanAdd => !string.IsNullOrWhiteSpace(GenreToAdd)
            && !Genres.Any(g => string.Equals(g.Genre, GenreToAdd, StringComparison.OrdinalIgnoreCase));

        public bool CanSave => Genres.Count > 0;

        public IMvxCommand AddGenreCommand { get; }

        public IMvxCommand RemoveGenreCommand { get; }

        public IMvxAsyncCommand SaveCommand { get; }

        /// <summary>
        /// While Other is selected the typed text is used, so the Other option itself is never
        /// added as a genre.
        /// </summary>
        private string GenreToAdd => (ShowCustomGenre ? CustomGenre : SelectedGenreOption)?.Trim();

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            if (parameters.Data.TryGetValue(nameof(ConfigureGenresNavObject), out var json))
            {
                _showTutorial = JsonConvert.DeserializeObject<ConfigureGenresNavObject>(json).ShowTutorial;
            }
        }

        public override Task Initialize() => RunApiAsync(async () =>
        {
            var genres = await _accountDataSource.GetGenresAsync();
            var user = await _accountDataSource.GetCurrentUserAsync(true);
            AvailableGenres = genres.Concat(new[] { OtherGenre }).ToList();
            Genres.Clear();
            // A member with no genres yet gets an empty list, which leaves saving off.
            foreach (var genre in user.Genres ?? new string[0])
            {
                Genres.Add(new GenreItemViewModel(genre));
            }
        });

        private void AddGenre()
        {
            if (CanAdd)
            {
                Genres.Add(new GenreItemViewModel(GenreToAdd));
                // Clearing both inputs makes GenreToAdd empty, which turns adding off until
                // something new is picked or typed.
                SelectedGenreOption = null;
                CustomGenre = null;
            }
        }

        private async Task SaveAsync()
        {
            if (await RunApiAsync(() => _accountDataSource.UpdateGenresAsync(Genres.Select(g => g.Genre).ToArray())))
            {
                // Passes the tutorial flag read from the bundle, false when none was given.
                MessagingCenter.Send(this, "CloseConfigureGenres", _showTutorial);
            }
        }
    }
}
