// Billing stand-in: the payment service that a recharge goes through is not rebuilt. Every payment
// is unpaid; only a test's own call (MarkPaid) marks one payment of one recharge offer paid for an
// account, which that account's next recharge of the offer takes.
using System.Collections.Generic;

namespace Server
{
    public class Billing
    {
        readonly List<KeyValuePair<Account, int>> m_Paid = new List<KeyValuePair<Account, int>>();

        /// <summary>Marks one payment of the recharge offer (RechargeInfo ID) paid for the account.</summary>
        public void MarkPaid(Account account, int offerId)
        {
            lock (m_Paid) m_Paid.Add(new KeyValuePair<Account, int>(account, offerId));
        }

        /// <summary>Whether a payment of the offer was made for the account; the payment is used up.</summary>
        public bool TakePayment(Account account, int offerId)
        {
            lock (m_Paid) return m_Paid.Remove(new KeyValuePair<Account, int>(account, offerId));
        }
    }
}
