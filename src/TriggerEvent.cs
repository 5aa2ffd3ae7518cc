/*
 * Wraps one trigger type's subscriber list behind an event, so outside code can only add or remove
 * handlers while Fire calls them all with the given sender and arguments.
 */
namespace Lucid0
{
    public class TriggerEvent
    {
        private event TriggerHandler.triggerDelegate subscribers;
        public event TriggerHandler.triggerDelegate triggerEvent
        {
            add { subscribers += value; }
            remove { subscribers -= value; }
        }

        public void Fire(object sender, object args)
        {
            // Nothing happens once no one is still subscribed.
            if (subscribers != null)
                subscribers(sender, args);
        }
    }
}
