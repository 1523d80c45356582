namespace Autodesk.Aec.ColumnGridEx
{
    public class SuspendableMessageSender
    {
        /// <summary>
        /// Works as a nesting count, starting at 1. Each suspend must be matched by a restore;
        /// messages flow only while the count is above 0.
        /// </summary>
        private int m_bMessageActive = 1;
        public SuspendableMessageSender()
        {
        }


        public virtual void SuspendMessage() { m_bMessageActive--; }

        public virtual void RestoreMessage() { m_bMessageActive++; }

        public bool IsMessageActive { get { return m_bMessageActive > 0; } }

        public virtual void SendMessage() { }
    }

}
