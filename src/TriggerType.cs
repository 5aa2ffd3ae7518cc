/*
 * Event kinds used to subscribe to and raise triggers, such as HealthChanged.
 */
namespace Lucid0
{
    public enum TriggerType
    {
        HealthChanged,
        DamageToPlayer,
        BearPicked,
        PlayerDeath,
        StartBoxGenerating,
        WakeUp
    }
}
