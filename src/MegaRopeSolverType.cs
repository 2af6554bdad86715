/// <summary>
/// Chooses the rope integration method: Euler or Verlet.
/// </summary>
public enum MegaRopeSolverType
{
	Euler,
	Verlet,
}
