/// <summary>
/// The suspension wear of one race, front and rear, as a share of the wheels' maximum damage.
/// </summary>
public class CareerDamage
{
	public float fSuspDamage;
	public float rSuspDamage;
}
