namespace SELSAVIO.Net.ServerPacket
{
	/// <summary>
	/// The error of a server packet, under the name the request callers' error handlers take.
	/// </summary>
	public class Error : global::ServerPacket.Error
	{
	}
}
