/// <summary>
/// How a value past its range repeats: loop, clamp or ping-pong.
/// </summary>
public enum MegaRepeatMode
{
	Loop,
	Clamp,
	PingPong
}
