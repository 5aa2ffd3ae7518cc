/*
 * Dispatches triggers through a global queue: Broadcast only queues a trigger, and FireTriggers
 * later delivers the queued triggers in arrival order to the handlers subscribed for each type.
 * Triggers that a handler broadcasts during FireTriggers join the same queue and are delivered
 * within that same call.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace Lucid0
{
    public static class TriggerHandler
    {
        private static Dictionary<TriggerType, TriggerEvent> triggerEvents =
            new Dictionary<TriggerType, TriggerEvent>();

        private static Queue<Trigger> triggersToFire = new Queue<Trigger>();

        public delegate void triggerDelegate(object sender, object Args);

        /// <summary>
        /// Pending triggers and subscriptions are dropped, so a previous level's entities no longer
        /// receive the new level's triggers.
        /// </summary>
        public static void ClearTriggerHandler()
        {
            triggersToFire.Clear();
            triggerEvents.Clear();
        }

        public static void Subscribe(TriggerType type, triggerDelegate method)
        {
            // Each type's TriggerEvent is created on its first subscription.
            if(!triggerEvents.ContainsKey(type))
            {
                triggerEvents.Add(type, new TriggerEvent());
            }

            triggerEvents[type].triggerEvent += method;
        }

        public static void UnSubscribe(TriggerType type, triggerDelegate method)
        {
            // Unsubscribing from a type that has never had a subscription throws, since the
            // dictionary indexer finds no key.
            triggerEvents[type].triggerEvent -= method;
        }

        public static void Broadcast(Trigger trigger)
        {
            triggersToFire.Enqueue(trigger);
        }

        public static void FireTriggers()
        {
            while (triggersToFire.Count > 0)
            {
                Trigger t = triggersToFire.Dequeue();
                // A trigger type with no subscription ever made reaches no one.
                if (triggerEvents.ContainsKey(t.Type))
                    triggerEvents[t.Type].Fire(t.Sender, t.Args);
            }
        }
    }
}
