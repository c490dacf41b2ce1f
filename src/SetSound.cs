/// <summary>
/// Declares no members, so an instance carries neither state nor behaviour.
/// </summary>
public class SetSound
{
}
