/// <summary>
/// Cross-section shapes for a hose: round, rectangle or D-section.
/// </summary>
public enum MegaHoseType
{
	Round,
	Rectangle,
	DSection
}
