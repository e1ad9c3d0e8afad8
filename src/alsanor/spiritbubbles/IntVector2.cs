/*
 * Holds an integer x/y pair used as a grid cell coordinate, with value equality, component-wise
 * addition and a "(x,y)" text form.
 */
using System;

namespace alsanor.spiritbubbles
{
	/// <summary>
	/// Represents two ints
	/// </summary>
	[Serializable]
	public struct IntVector2
	{
		public int x;
		public int y;

		public IntVector2(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public static IntVector2 zero = new IntVector2(0, 0);

		public override bool Equals(object obj)
		{
			if (obj is IntVector2)
			{
				IntVector2 temp = (IntVector2)obj;
				return x == temp.x && y == temp.y;
			}

			return false;
		}

		public override int GetHashCode()
		{
			// Equal vectors always hash equally, and swapped pairs such as (1,2) and (2,1) also
			// share a hash.
			return x + y;
		}

		public override string ToString()
		{
			return String.Format("({0},{1})", x, y);
		}

		public static bool operator ==(IntVector2 a, IntVector2 b)
		{
			return a.x == b.x && a.y == b.y;
		}

		public static bool operator !=(IntVector2 a, IntVector2 b)
		{
			return !(a == b);
		}

		public static IntVector2 operator +(IntVector2 a, IntVector2 b)
		{
			return new IntVector2(a.x + b.x, a.y + b.y);
		}
	}
}
