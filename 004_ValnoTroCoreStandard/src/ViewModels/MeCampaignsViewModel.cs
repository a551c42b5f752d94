using System.Collections;
using System.Collections.ObjectModel;
using ValnoTro.Core.Standard.ViewModels.Base;

namespace ValnoTro.Core.Standard.ViewModels
{
    public class MeCampaignsViewModel : BaseViewModel
    {
        public MeCampaignsViewModel()
        {
            ListItems.CollectionChanged += (sender, e) => Campaigns = ListItems.GetEnumerator();
            Campaigns = ListItems.GetEnumerator();
        }

        public ObservableCollection<object> ListItems { get; } = new ObservableCollection<object>();

        /// <summary>Steps through <see cref="ListItems"/>, one further each time MoveNext is called; starts over when the list changes.</summary>
        public IEnumerator Campaigns { get; private set; }
    }
}
