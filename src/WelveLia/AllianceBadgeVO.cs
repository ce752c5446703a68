/*
 * Holds a badge as three list indexes, builds its texture paths from them, and converts it to and
 * from a single number. Equality and the hash code both use the three parts, so two badges decoded
 * from the same code compare equal.
 */
using System.Collections.Generic;

namespace WelveLia
{
	/// <summary>
	/// An alliance badge: indexes into the border, decoration and icon lists. It travels as one
	/// number, border * 10000 + deco * 100 + ico; anything unreadable or out of range reads as part 0.
	/// </summary>
	public class AllianceBadgeVO
	{
		/// <summary>
		/// The lists hold "1" to "8" and "1" to "16", so index 0 maps to the name "1": border 2
		/// gives the path b_3.
		/// </summary>
		public static List<string> borderList = Names(8);
		public static List<string> decoList = Names(8);
		public static List<string> icoList = Names(16);

		public int border;
		public int deco;
		public int ico;

		public AllianceBadgeVO()
		{
		}

		public AllianceBadgeVO(string code)
		{
			int n;
			// A code that is not a number, is zero or is negative leaves all three parts at 0.
			if (int.TryParse(code, out n) && n > 0)
			{
				// The code 30512 gives border 3, deco 5 and ico 12. The border is not taken modulo
				// 100, so 150000 yields 15, which is out of range and reads as 0.
				border = Part(n / 10000, borderList);
				deco = Part(n / 100 % 100, decoList);
				ico = Part(n % 100, icoList);
			}
		}

		public string Border { get { return "Textures/Alliance/badge/border/b_" + borderList[border]; } }
		public string Deco { get { return "Textures/Alliance/badge/deco/d_" + decoList[deco]; } }
		public string Ico { get { return "Textures/Alliance/badge/ico/ico_" + icoList[ico]; } }

		public string Encode()
		{
			return (border * 10000 + deco * 100 + ico).ToString();
		}

		public static AllianceBadgeVO Random()
		{
			AllianceBadgeVO vo = new AllianceBadgeVO();
			// Range with int arguments excludes the maximum, so each part is always a valid index.
			vo.border = UnityEngine.Random.Range(0, borderList.Count);
			vo.deco = UnityEngine.Random.Range(0, decoList.Count);
			vo.ico = UnityEngine.Random.Range(0, icoList.Count);
			return vo;
		}

		public static bool operator ==(AllianceBadgeVO a, AllianceBadgeVO b)
		{
			// ReferenceEquals is used here because comparing with == would call this operator
			// again.
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
			return a.border == b.border && a.deco == b.deco && a.ico == b.ico;
		}

		public static bool operator !=(AllianceBadgeVO a, AllianceBadgeVO b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			// An object that is not a badge becomes null through as, and this instance is never
			// null, so the result is false.
			return this == obj as AllianceBadgeVO;
		}

		public override int GetHashCode()
		{
			// This is the same number Encode produces, so equal badges hash equally.
			return border * 10000 + deco * 100 + ico;
		}

		private static int Part(int index, List<string> list)
		{
			return index < list.Count ? index : 0;
		}

		private static List<string> Names(int count)
		{
			List<string> names = new List<string>();
			for (int i = 1; i <= count; i++)
			{
				names.Add(i.ToString());
			}
			return names;
		}
	}
}
