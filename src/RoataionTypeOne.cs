/// <summary>
/// How a MoveCube block moves: one of the four tweened moves, to and fro on both sides, or a spin.
/// </summary>
public enum RoataionTypeOne
{
    MoveLeft,
    MoveRight,
    MoveLeftRight,
    MoveLeftUp,
    MoveRightUp,
    Rotate
}
