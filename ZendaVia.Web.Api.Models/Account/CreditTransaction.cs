/*
 * One entry in a credit history: its standard and balance credit counts, when it was created, its
 * transaction type and the Reference it relates to.
 */
using ZendaVia.Web.Api.Models.BaseTypes;
using System;

namespace ZendaVia.Web.Api.Models.Account
{
    public class CreditTransaction 
    {
        public int Id { get; set; }
        public int StandardCredits { get; set; }
        public int BalanceCredits { get; set; }
        public DateTime Created { get; set; }
        public CreditTransactionType CreditTransactionType { get; set; }
        public Reference Reference { get; set; }
    }
}
