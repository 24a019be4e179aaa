/*
 * Event arguments that carry one MessageBlock, set once by the constructor and exposed afterwards
 * only through a read-only property.
 */
using System;
using SanGuo.Common;

namespace Bralalor.Net.Tcp
{
    public class MessageBlockArgs : EventArgs
    {
        private MessageBlock messageBlock;
        public MessageBlockArgs(MessageBlock messageBlock)
        {
            this.messageBlock = messageBlock;
        }

        public MessageBlock MessageBlock
        {
            get
            {
                return messageBlock;
            }
        }
    }
}
