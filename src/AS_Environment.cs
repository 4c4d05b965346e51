/// <summary>
/// The environment type that AS_SniperKit.Environment refers to.
/// </summary>
public class AS_Environment
{
}
