/*
 * Turns page-range text such as "1,3-5" into a flat int array and finds the largest value in such
 * an array. DigitalPageNumber uses Digital to test each comma-separated part.
 */
using System.Windows.Forms;

namespace ElroTo {
	class obnovikTool{
		private static bool Digital(string value)
		{
			System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("^[0-9]+$"); //the set of just'whole number'，thes onay be include number
			System.Text.RegularExpressions.Match m = re.Match(value);
			if (m.Success) return true;
			else return false;
		}

		/// <summary>
		/// One trailing "," and then one trailing "-" are dropped before the parts are expanded.
		/// For example, "2,4-6," gives {2,4,5,6}. A reversed range such as "6-4", an empty part,
		/// non-digit text or any exception gives null.
		/// </summary>
		public static int[] DigitalPageNumber(string value){
			try{
				if(value=="")return null;
				if (value.Substring (value.Length - 1, 1) == ",")
					value = value.Substring (0, value.Length - 1);
				if (value.Substring (value.Length - 1, 1) == "-")
					value = value.Substring (0, value.Length - 1);
				System.Collections.ArrayList mlist = new System.Collections.ArrayList();
				bool IsError = false;
				int[] mRetval = null;
				string[] s1 = value.Split(',');
				for(int i = 0; i<s1.Length;i++){
					if(Digital(s1[i])){
						mlist.Add(int.Parse(s1[i]));
						continue;
					}else{
						string[] s2 = s1[i].Split('-');
						if(s2.Length==2 && Digital(s2[0]) && Digital(s2[1]) && int.Parse(s2[1])>=int.Parse(s2[0])){
							for(int j = int.Parse(s2[0]);j<=int.Parse(s2[1]);j++){
								mlist.Add(j);
							}
						}else{
							IsError = true;
							break;
						}
					}
				}
				if(IsError)return null;
				mRetval = new int[mlist.Count];
				for(int i = 0;i<mlist.Count;i++){
					mRetval[i] = (int)mlist[i];					
				}
				return mRetval;
			}catch{
				return null;
			}
		}

		/// <summary>
		/// Reads index 0 first, so a null or empty array throws.
		/// </summary>
		public static int getIntArrayMax(int[] array){
			int mMax = array [0];
			for(int i = 1;i<array.Length;i++){
				if(mMax < array [i])
					mMax = array [i];
			}
			return mMax;
		}
	}
}
