/*
 * Base paging parameters that default to offset 0 and 20 items, plus the shared sort-direction and
 * date-sort enums.
 */
namespace ZendaVia.Web.Api.Models.BaseTypes.Params
{
    public abstract class PagedParams
    {
        public int Offset { get; set; }
        public int Fetch { get; set; }

        protected PagedParams()
        {
            Offset = 0;
            Fetch = 20;
        }
    }

    public enum SortDirectionEnum
    {
        Asc,
        Desc
    }

    public enum DateSortEnum
    {
        Created,
        LastModified
    }
}
