/*
 * Carries a message, a tag and a type integer as a payload.
 */
namespace GKServer {
	public class TranslationServerVO : GKServerVO {
		public string msg;
		public string tag;
		public int type;
	}
}
