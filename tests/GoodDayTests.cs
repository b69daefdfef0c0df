/*
 * Checks GoodDay<T> by round trip: InitPattern runs once for each type before its first instance,
 * every value set is read back unchanged, including unsigned values above the signed maximum, and
 * zeroing the private m_bData1 array makes GetValue return the value given to the constructor.
 */
using System.Reflection;
using Xunit;

public class GoodDayTests
{
	[Fact]
	public void ReturnsWhatWasSetAndTheDefaultWhenTheCopiesDisagree()
	{
		GoodDay<int>.InitPattern();

		var coins = new GoodDay<int>(-1);
		foreach (int v in new[] { 0, 1, 123456789, -42, int.MaxValue })
		{
			coins.SetValue(v);
			Assert.Equal(v, coins.GetValue());
		}
		// A change to one copy alone is caught.
		coins.SetValue(5);
		var data1 = (int[])typeof(GoodDay<int>).GetField("m_bData1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(coins);
		System.Array.Clear(data1);
		Assert.Equal(-1, coins.GetValue());
	}

	[Fact]
	public void ReturnsUnsignedValuesWithTheTopBitSet()
	{
		GoodDay<uint>.InitPattern();
		var points = new GoodDay<uint>(0);
		points.SetValue(3000000000u);
		Assert.Equal(3000000000u, points.GetValue());

		GoodDay<ushort>.InitPattern();
		var count = new GoodDay<ushort>(0);
		count.SetValue((ushort)40000);
		Assert.Equal((ushort)40000, count.GetValue());
	}
}
