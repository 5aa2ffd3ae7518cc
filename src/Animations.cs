namespace Lucid0
{
    /// <summary>
    /// The player's animation clips, in the order of the clip names EPlayer gives its model.
    /// </summary>
    public enum Animations
    {
        RUN_TO_JUMP,
        IDLE_TO_RUN,
        RUN,
        RUN_TO_IDLE,
        JUMP_MID_AIR,
        JUMP_TO_IDLE,
        JUMP_TO_RUN,
        IDLE
    }
}
