/*
 * Holds two integers, no and num, first set by the constructor.
 */
using Serialize;

namespace Game
{
	public class MissonData
	{
		public int no {
			get;
			set;
		}

		public int num {
		 	get;
			set;
		}

		public MissonData(int i_no, int i_num)
		{
			no = i_no;
			num = i_num;
		}
	}
}
