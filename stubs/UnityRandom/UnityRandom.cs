// Stands in for the UnityRandom package's seeded generator (UnityRandom class): the same seed gives the same rolls.
public class UnityRandom
{
	private System.Random _rand;

	public UnityRandom(int seed)
	{
		_rand = new System.Random(seed);
	}

	public float Range(float minValue, float maxValue)
	{
		return minValue + (float)_rand.NextDouble() * (maxValue - minValue);
	}

	public int Range(int minValue, int maxValue)
	{
		return _rand.Next(minValue, maxValue);
	}
}
