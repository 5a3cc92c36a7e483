/// <summary>
/// Names the particle and sound effects that components pass to the event bus and sound manager.
/// </summary>
public enum ParticleEffects
{
    CRAFTING,
    DISASSEMBLING,
    HURT,
    PLACEMENT,
    WATER,
    JUMP
}

public enum SoundEffect
{
    Walk,
    Jump,
    Hurt,
    Fall,
    Water,
    GameOver,
    ClimbRope,
    ClimbWall,
    PlaceItem,
    RemoveItem,
    ItemAssemble,
    ItemDisassemble,
    ItemSwitch,
    ItemMark
}
