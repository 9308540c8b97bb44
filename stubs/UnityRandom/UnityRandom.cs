// Stands in for the UnityRandom package's seeded generator (UnityRandom class): the same seed gives the same rolls.
public class UnityRandom
{
	private System.Random _rand;

	public UnityRandom(int seed)
	{
		_rand = new System.Random(seed);
	}

	/// <summary>A float from minValue up to maxValue.</summary>
	public float Range(float minValue, float maxValue)
	{
		return minValue + (float)_rand.NextDouble() * (maxValue - minValue);
	}

	/// <summary>An int from minValue up to but not including maxValue.</summary>
	public int Range(int minValue, int maxValue)
	{
		return _rand.Next(minValue, maxValue);
	}
}
