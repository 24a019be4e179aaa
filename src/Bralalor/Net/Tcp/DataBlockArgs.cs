/*
 * Event arguments that carry one DataBlock, set once by the constructor and exposed only through a
 * read-only property.
 */
using System;
using SanGuo.Common;

namespace Bralalor.Net.Tcp
{
    public class DataBlockArgs : EventArgs
    {
        private DataBlock dataBlock;
        public DataBlockArgs(DataBlock dataBlock)
        {
            this.dataBlock = dataBlock;
        }

        public DataBlock DataBlock
        {
            get
            {
                return dataBlock;
            }
        }
    }
}
