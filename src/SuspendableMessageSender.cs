/*
 * A nesting message gate whose counter starts at 1. SuspendMessage decrements it and
 * RestoreMessage increments it, and messages are active while it is positive, so two suspends need
 * two restores.
 */
namespace Autodesk.Aec.ColumnGridEx
{
    public class SuspendableMessageSender
    {
        private int m_messageActiveCount = 1;
        public SuspendableMessageSender()
        {
        }


        public virtual void SuspendMessage() { m_messageActiveCount--; }

        public virtual void RestoreMessage() { m_messageActiveCount++; }

        public bool IsMessageActive { get { return m_messageActiveCount > 0; } }

        public virtual void SendMessage() { }
    }

}
