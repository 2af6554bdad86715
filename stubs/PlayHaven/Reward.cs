// Stand-in for the PlayHaven SDK's reward record; not the real thing.
namespace PlayHaven
{
	public class Reward
	{
		public string name;
		public int quantity;
	}
}
