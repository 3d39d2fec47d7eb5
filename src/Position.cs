/*
 * One level of a career: its level number (1 = entry), title, pay per work (rate, in coins) and the
 * number of works at this level that earn the promotion to the next.
 */
public class Position
{
	public int level;
	public string name;
	public int rate;
	public int promotionRequirement;
}
