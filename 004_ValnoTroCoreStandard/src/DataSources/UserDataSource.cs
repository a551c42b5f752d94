using ValnoTro.Core.Standard.Helpers;

namespace ValnoTro.Core.Standard.DataSources
{
    /// <summary>Members through the web API: searching them and their profiles.</summary>
    public class UserDataSource : IUserDataSource
    {
        private readonly ApiClient _api;

        public UserDataSource(ApiClient api)
        {
            _api = api;
        }
    }
}
