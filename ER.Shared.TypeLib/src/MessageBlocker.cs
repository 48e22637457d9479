/*
 * Blocks delivery of a queued mail item by removing every envelope recipient from the item passed
 * to the constructor.
 */
using System.Collections.Generic;
using ER.Shared.ExchangeServerProvider.Interfaces;
using Microsoft.Exchange.Data.Transport;
using Microsoft.Exchange.Data.Transport.Routing;

namespace ER.Shared.TypeLib
{
  public class MessageBlocker : IMessageBlocker
  {
    private QueuedMessageEventSource m_eventSource;
    private MailItem m_mailItem;

    public MessageBlocker(QueuedMessageEventSource eventSource, MailItem mailItem)
    {
      m_eventSource = eventSource;
      m_mailItem = mailItem;
    }

    public void Block()
    {
      // Iterates a copied list so recipients can be removed from the live collection without
      // changing it mid-enumeration.
      foreach (EnvelopeRecipient recipient in new List<EnvelopeRecipient>(m_mailItem.Recipients))
        m_mailItem.Recipients.Remove(recipient);
    }
  }
}
