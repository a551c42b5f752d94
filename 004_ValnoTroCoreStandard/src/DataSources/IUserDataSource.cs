namespace ValnoTro.Core.Standard.DataSources
{
    public interface IUserDataSource
    {
    }
}
