/*
 * Helper slot view data; its text keys and icon path come from the lower-cased HelperConstants
 * name of type.
 */
using System;

namespace GKView {
	public class HelperVO : GKViewVO
	{
		public int busyCount;
		public int totalCount;
		public int type;
		public bool isLock;
		private string _name;
		public HelperVO ()
		{
		}
		
		/// <summary>
		/// Cached after the first read, so changing type later does not change the name.
		/// </summary>
		private String name{
			get{
				if(string.IsNullOrEmpty(_name)){
				_name = ((HelperConstants)this.type).ToString().ToLower();
				}
				return _name;
			}
		}
		
		public string desc
		{
			get
			{
				var dec = SELSAVIO.I18N.I18n.T(string.Concat("helper.desc.",name));
				// Locked helpers omit the count line; otherwise busy 2 of total 3 appends a
				// newline and "2/3".
				var end = isLock? string.Empty : string.Format("\n{0}/{1}",busyCount,totalCount);
				return dec +end;
			}
		}
		
		public string detail
		{
			get
			{
				var dec = SELSAVIO.I18N.I18n.T(string.Concat("helper.detail.",name));
				return dec ;
			}
		}
		
		public string icoPath {
			get {return string.Format("Textures/helper/helper_{0}",this.name);}
		}
		
		public bool isLimit
		{
			get{
				if(isLock) return false;
				// Never limited while locked. An unlocked helper with total 0 is always limited.
				return busyCount>=totalCount? true : false;
			}
		}
	}
}
