/*
 * A segmentation question with its HTML text and the list of responses it offers.
 */
using System.Collections.Generic;
using ZendaVia.Web.Api.Models.BaseTypes;

namespace ZendaVia.Web.Api.Models.Users
{
    public class SegmentationQuestion : SummaryBase
    {
        public string QuestionHtml { get; set; }
        public IList<SegmentationResponse> Responses { get; set; }
    }
}
