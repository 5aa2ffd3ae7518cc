namespace Lucid0
{
    /// <summary>
    /// Holds the subscribers for one trigger type behind an add/remove event.
    /// </summary>
    public class TriggerEvent
    {
        private event TriggerHandler.triggerDelegate o;
        public event TriggerHandler.triggerDelegate triggerEvent
        {
            add { o += value; }
            remove { o -= value; }
        }

        public void Fire(object sender, object args)
        {
            // Nothing happens once no one is still subscribed.
            if (o != null)
                o(sender, args);
        }
    }
}
