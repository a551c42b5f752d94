/*
 * Integer ids for client kinds, with ClientsWhichNeedStreamUrl holding the Android and iOS values
 * read at type initialization.
 */
namespace ZendaVia.Web.Api.Models.Shared
{
    public static class ClientTypes
    {
        public static int Unknown = 1;
        public static int Web = 2;
        public static int Android = 3;
        public static int iOS = 4;

        public static readonly int[] ClientsWhichNeedStreamUrl = {Android, iOS};
    }
}
