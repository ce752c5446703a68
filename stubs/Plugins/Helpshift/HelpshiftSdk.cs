// Stand-in for the Helpshift SDK: no support desk, so nothing is shown or recorded.
using System.Collections.Generic;

namespace Helpshift
{
	public class HelpshiftSdk
	{
		static HelpshiftSdk instance;
		HelpshiftSdk() { }
		public static HelpshiftSdk getInstance() { return instance ?? (instance = new HelpshiftSdk()); }
		public void install() { }
		public void showFAQs(Dictionary<string, object> configMap) { }
		public void showConversation(Dictionary<string, object> configMap) { }
		public void showConversationWithMeta(Dictionary<string, object> configMap) { }
		public void showAlertToRateAppWithURL(string url) { }
	}
}
