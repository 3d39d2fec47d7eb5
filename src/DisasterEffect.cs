/*
 * One disaster a weather can bring: the disaster and the inclusive range of a 1..100 roll that
 * causes it.
 */
public class DisasterEffect
{
	public DisasterType disasterType;
	public int percentChanceMin;
	public int percentChanceMax;

	public DisasterEffect(DisasterType disasterType, int percentChanceMin, int percentChanceMax)
	{
		this.disasterType = disasterType;
		this.percentChanceMin = percentChanceMin;
		this.percentChanceMax = percentChanceMax;
	}
}
