/// <summary>
/// Kinds of rope object: plain rope, chain, hose or attached object.
/// </summary>
public enum MegaRopeType
{
	Rope,
	Chain,
	Hose,
	Object,
}
