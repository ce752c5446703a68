// Stand-in for the Helpshift SDK: no support desk; it records each screen it is asked to show (as a host stand-in may).
using System.Collections.Generic;

namespace Helpshift
{
	public class HelpshiftSdk
	{
		static HelpshiftSdk instance;
		HelpshiftSdk() { }
		// The screens asked for, in order: "faqs", "conversation", "conversationWithMeta", "rateApp <url>".
		public readonly List<string> shown = new List<string>();
		public static HelpshiftSdk getInstance() { return instance ?? (instance = new HelpshiftSdk()); }
		public void install() { }
		public void showFAQs(Dictionary<string, object> configMap) { shown.Add("faqs"); }
		public void showConversation(Dictionary<string, object> configMap) { shown.Add("conversation"); }
		public void showConversationWithMeta(Dictionary<string, object> configMap) { shown.Add("conversationWithMeta"); }
		public void showAlertToRateAppWithURL(string url) { shown.Add("rateApp " + url); }
	}
}
