/// <summary>
/// A solid block that an Actor with canPushBlock moves one pixel at a time (see Actor.MoveHExact).
/// </summary>
public class PushBlock : Actor
{
}
