using System;
using System.Collections.Generic;

namespace EduUtils
{
	namespace GameUtil
	{
		/// <summary>
		/// The ways a Randomizer can draw from its range.
		/// </summary>
		public static class RandomizerRules
		{
			/// <summary>
			/// Draws from min to max, both included. A unique rule gives each number once until
			/// Reset; a rule that is not unique can repeat numbers and never runs out.
			/// </summary>
			public abstract class RandomRule
			{
				private int min;
				private int max;
				private bool unique;
				private readonly List<int> left = new List<int> ();
				private int lastBlock;
				private bool drawn;

				internal void init (int min, int max, bool unique)
				{
					this.min = Math.Min (min, max);
					this.max = Math.Max (min, max);
					this.unique = unique;
					Reset ();
				}

				public bool hasNumbersLeft ()
				{
					return !unique || left.Count > 0 || refills;
				}

				/// <summary>
				/// Puts every number of the range back.
				/// </summary>
				public void Reset ()
				{
					left.Clear ();
					for (int i = min; i <= max; i++)
						left.Add (i);
				}

				/// <summary>
				/// The number the last draw gave; throws InvalidOperationException before the first
				/// draw.
				/// </summary>
				public int getLastBlock ()
				{
					if (!drawn)
						throw new InvalidOperationException ("no number drawn yet");
					return lastBlock;
				}

				/// <summary>
				/// True when an empty unique rule fills itself again instead of throwing.
				/// </summary>
				protected abstract bool refills { get; }

				internal int draw ()
				{
					int number;
					if (!unique) {
						number = UnityEngine.Random.Range (min, max + 1);
					} else {
						if (left.Count == 0) {
							if (!refills)
								throw new InvalidOperationException ("every number from " + min + " to " + max + " was drawn; call Reset to draw again");
							Reset ();
						}
						int index = UnityEngine.Random.Range (0, left.Count);
						number = left [index];
						left.RemoveAt (index);
					}
					lastBlock = number;
					drawn = true;
					return number;
				}
			}

			/// <summary>
			/// A unique draw that throws once every number was drawn.
			/// </summary>
			public class Plain : RandomRule
			{
				protected override bool refills {
					get { return false; }
				}
			}

			/// <summary>
			/// A unique draw that starts over by itself once every number was drawn, so each round
			/// of max - min + 1 draws gives every number once.
			/// </summary>
			public class SemiRandom : RandomRule
			{
				protected override bool refills {
					get { return true; }
				}
			}
		}
	}
}
