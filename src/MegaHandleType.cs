/// <summary>
/// How control points react to a moved handle.
/// </summary>
public enum MegaHandleType
{
	Position,		// All control points move when handle is moved
	Free,			// Control points move independengly
}
