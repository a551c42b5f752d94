/*
 * One page of results: the total count, the offset, the fetch size and the items, tagged for
 * protobuf-net as fields 1 to 4.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace ZendaVia.Web.Api.Models.BaseTypes
{
    [ProtoContract]
    public class PagedResultSet<T>
    {
        [ProtoMember(1)]
        public int Total { get; set; }
        [ProtoMember(2)]
        public int Offset { get; set; }
        [ProtoMember(3)]
        public int Fetch { get; set; }

        [ProtoMember(4)]
        public IEnumerable<T> Results { get; set; }

        /// <summary>
        /// A new set starts with an empty list, not null, in Results; the ProtoMember numbers must
        /// stay fixed, because data that is already serialized depends on them.
        /// </summary>
        public PagedResultSet()
        {
            Results = new List<T>();
        }
    }
}
