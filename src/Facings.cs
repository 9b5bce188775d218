/// <summary>
/// The way an actor faces, used as a ±1 multiplier.
/// </summary>
public enum Facings
{
    Right = 1,
    Left = -1
}
