/*
 * A chart with its genres, genre group, type, config and creation time; TotalEntries is a count
 * stored separately from the ChartEntries list.
 */
using System;
using System.Collections.Generic;

namespace ZendaVia.Web.Api.Models.Chart
{
    public class Chart
    {
        public int Id { get; set; }
        public string[] Genres { get; set; }
        public GenreGroup GenreGroup { get; set; }
        public ChartType ChartType { get; set; }
        public ChartConfig ChartConfig { get; set; }

        public DateTime Created { get; set; }
        public int TotalEntries { get; set; }
        public IList<ChartEntry> ChartEntries { get; set; }
    }
}
