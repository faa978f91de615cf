namespace EduUtils
{
	namespace GameUtil
	{
		/// <summary>
		/// Random whole numbers from min to max, both included; randomRule decides whether they
		/// repeat. Randomizer(min, max) gives each number once.
		/// </summary>
		public class Randomizer
		{
			public readonly RandomizerRules.RandomRule randomRule;

			public Randomizer (int min, int max) : this (min, max, true)
			{
			}

			/// <summary>
			/// With unique false the numbers can repeat.
			/// </summary>
			public Randomizer (int min, int max, bool unique) : this (new RandomizerRules.Plain (), min, max, unique)
			{
			}

			private Randomizer (RandomizerRules.RandomRule rule, int min, int max, bool unique)
			{
				randomRule = rule;
				rule.init (min, max, unique);
			}

			public static Randomizer CreateRandomizer<T> (int min, int max, bool unique) where T : RandomizerRules.RandomRule, new()
			{
				return new Randomizer (new T (), min, max, unique);
			}

			public int getRandom ()
			{
				return randomRule.draw ();
			}

			/// <summary>
			/// With resetWhenEmpty true, a rule that has no numbers left is Reset before the draw.
			/// </summary>
			public int getRandom (bool resetWhenEmpty)
			{
				if (resetWhenEmpty && !randomRule.hasNumbersLeft ())
					randomRule.Reset ();
				return randomRule.draw ();
			}
		}
	}
}
