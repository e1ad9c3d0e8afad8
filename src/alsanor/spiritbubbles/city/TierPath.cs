/*
 * Identifies a level tier as a node path plus a tier number, with text and numeric forms used for
 * parsing and tracking. As a struct it is copied on assignment, so setting City, Branch or Level
 * on a returned copy leaves the stored value unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace alsanor.spiritbubbles.city
{
	[Serializable]
	public struct TierPath
	{
		public NodePath nodePath;

		public int tier;

		public int City
		{
			get
			{
				return nodePath.city;
			}
			set
			{
				nodePath.city = value;
			}
		}

		public int Branch
		{
			get
			{
				return nodePath.branch;
			}
			set
			{
				nodePath.branch = value;
			}
		}

		public int Level
		{
			get
			{
				return nodePath.level;
			}
			set
			{
				nodePath.level = value;
			}
		}

		public TierPath(NodePath nodePath, int tier)
		{
			this.nodePath = nodePath;
			this.tier = tier;
		}

		public TierPath(int city, int branch, int level, int tier)
		{
			nodePath = new NodePath(city, branch, level);
			this.tier = tier;
		}

		public int ToFormattedId()
		{
			// Appends the tier as the last decimal digit; e.g. a node id of 123 with tier 2 gives
			// 1232. A tier of 10 or more carries into the node digits.
			return tier + nodePath.ToFormattedId() * 10;
		}

		public override string ToString()
		{
			return $"{nodePath}-{tier:D1}";
		}

		/// <summary>
		/// Expects exactly four dash-separated integers in city, branch, level, tier order, e.g.
		/// "2-1-15-3". Anything else, including negative numbers whose signs add extra dashes,
		/// gives the default path.
		/// </summary>
		public static TierPath Parse(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return default(TierPath);
			}
			string[] array = s.Split('-');
			if (array.Length != 4)
			{
				return default(TierPath);
			}
			int[] array2 = new int[4];
			bool flag = true;
			int num = 0;
			while (num < 4)
			{
				flag = int.TryParse(array[num], out array2[num]);
				if (!flag)
				{
					break;
				}
				num++;
			}
			if (flag)
			{
				return new TierPath(array2[0], array2[1], array2[2], array2[3]);
			}
			return default(TierPath);
		}

		public void AddParametersToTrackingCall(Dictionary<string, object> data)
		{
			data["lvl_cty"] = nodePath.city;
			data["lvl_brch"] = nodePath.branch;
			data["lvl_lvl"] = nodePath.level;
			data["lvl_ep"] = tier;
			data["lvl_id"] = ToFormattedId();
		}

		public bool IsValid()
		{
			// The default path from a failed parse has tier 0, so it is never valid.
			return nodePath.IsValid() && tier > 0;
		}
	}
}
