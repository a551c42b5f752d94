namespace ZendaVia.Web.Api.Models.BaseTypes.Params
{
}
