/*
 * Tests CircleRandom, which hands out each number of an inclusive range a set number of times and
 * then throws, and its static normalizeFloat, whose result must not depend on a culture that
 * writes decimals with a comma.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

public class CircleRandomTests
{
	[Fact]
	public void EachNumberComesAtMostMaxOccurenceTimes ()
	{
		CircleRandom r = new CircleRandom (1, 3, 2);
		int[] drawn = Enumerable.Range (0, 6).Select (i => r.getRandom ()).ToArray ();
		Assert.Equal (new[] { 1, 1, 2, 2, 3, 3 }, drawn.OrderBy (n => n));
		Assert.Equal (drawn [5], r.lastNumber);
		Assert.Equal (0, r.nrLeft);
		Assert.Throws<Exception> (() => r.getRandom ());
		r.reset ();
		Assert.Equal (6, r.nrLeft);
		// A range whose two bounds are equal is refused.
		Assert.Throws<Exception> (() => new CircleRandom (2, 2, 1));
	}

	[Fact]
	public void BlockedNumbersCountAsDrawn ()
	{
		CircleRandom r = new CircleRandom (1, 3, 1);
		r.blockNumber (2);
		Assert.Equal (2, r.nrLeft);
		Assert.Equal (new[] { 1, 3 }, new[] { r.getRandom (), r.getRandom () }.OrderBy (n => n));
		Assert.Throws<Exception> (() => r.blockNumber (4));
	}

	[Fact]
	public void NormalizeFloatJoinsDigits ()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Romanian writes decimals with a comma.
		CultureInfo.CurrentCulture = new CultureInfo ("ro-RO");
		try {
			// 3.14159 at two digits gives 314, with the rest cut off, and 7 at two digits gives
			// 700.
			Assert.Equal (314, CircleRandom.normalizeFloat (3.14159f, 2));
			Assert.Equal (2500, CircleRandom.normalizeFloat (2.5f, 3));
			Assert.Equal (700, CircleRandom.normalizeFloat (7f, 2));
			Assert.Equal (12, CircleRandom.normalizeFloat (1.2f, 1));
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}
}
