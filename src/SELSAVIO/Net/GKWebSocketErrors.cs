namespace SELSAVIO.Net
{
	/// <summary>
	/// What went wrong on a socket. The server may also close a connection with one of these names
	/// as the close reason; the socket then reports that error.
	/// </summary>
	public enum GKWebSocketErrors
	{
		NONE = 0,
		ErrorConnecting,		// an HTTP download failed
		NON_SERVER_ERROR,		// the connection could not be made or broke on this side
		TIMEOUT,				// a request got no reply in time
		INVALID_DATA,			// a message that is not a packet
		DISCONNECTED,			// the server closed the connection
		SERVER_ERROR,			// the server answered a request with an error
		SOCKET_RECEIVE_ERROR = SERVER_ERROR,
		SESSION_MISMATCH,		// the connection was made again, so the login session is a new one
		SESSION_EXPIRED,
		FORBID_CONNECT,
		DH_ERROR,
		DH_FAILED,
		CODE_ERROR_INVALID_CLIENT,
		RE_CONNECT,
	}
}
