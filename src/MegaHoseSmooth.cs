/// <summary>
/// Smoothing choices for a hose: all, none, sides only, or segments only.
/// </summary>
public enum MegaHoseSmooth
{
	SMOOTHALL,
	SMOOTHNONE,
	SMOOTHSIDES,
	SMOOTHSEGS,
}
