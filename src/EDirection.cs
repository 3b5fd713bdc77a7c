/// <summary>
/// Order matters: Relic loops from left to down.
/// </summary>
public enum EDirection
{
	none,
	left,
	up,
	right,
	down
}
