/*
 * Wraps a single AccountsServerVO as this payload.
 */
namespace GKServer {
    public class BindIAccountServerVO : GKServerVO {
		public AccountsServerVO account;
	}
}
