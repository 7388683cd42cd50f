/// <summary>
/// The prestige a career driver needs for each prestige level; level n is reached once
/// careerModePrestige reaches levels[n - 1].
/// </summary>
public class Prestige
{
	public int[] levels = { 100, 300, 600, 1000, 1500, 2100, 2800, 3600, 4500, 5500 };
}
