// Stand-in game server: the download server (design tables and the bundle version file) over plain HTTP.
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace GameServer
{
	public static class Http
	{
		/// <summary>Where 10000 points the client: gds_url, bundle_url and upgrade_url.</summary>
		public static string GdsUrl(Server s) { return s.HttpUrl + "Download/"; }
		public static string BundleUrl(Server s) { return s.HttpUrl + "AssetDownload/"; }
		public static string UpgradeUrl(Server s) { return s.HttpUrl + "upgrade"; }

		/// <summary>
		/// GET .../&lt;table&gt;_v&lt;ver&gt;.csv answers Resources/GDS/&lt;table&gt;.csv; GET
		/// .../assets/v1.0/&lt;platform&gt;/version.json answers the bundle list (there are no
		/// asset bundles here, so it lists none).
		/// </summary>
		public static async Task Answer(Server s, Stream stream, string method, string path)
		{
			path = System.Uri.UnescapeDataString(path.Split('?')[0]);
			int status = 200;
			string type = "text/plain; charset=utf-8";
			byte[] body;
			Match gds = Regex.Match(path, @"/Download/([A-Za-z0-9_]+)_v\d+\.csv$");
			if (method != "GET")
			{
				status = 405; body = Encoding.UTF8.GetBytes("GET only");
			}
			else if (gds.Success && File.Exists(Data.GdsFile(gds.Groups[1].Value)))
			{
				type = "text/csv; charset=utf-8"; body = File.ReadAllBytes(Data.GdsFile(gds.Groups[1].Value));
			}
			else if (Regex.IsMatch(path, @"/AssetDownload/assets/v1\.0/[a-z]+/version\.json$"))
			{
				type = "application/json"; body = Encoding.UTF8.GetBytes("{}");
			}
			else if (path == "/upgrade")
			{
				body = Encoding.UTF8.GetBytes("Upgrade the game to play on.");
			}
			else
			{
				status = 404; body = Encoding.UTF8.GetBytes("not found");
			}
			s.Log("GET " + path + " " + status);
			string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Error") + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			await stream.WriteAsync(Encoding.ASCII.GetBytes(head));
			await stream.WriteAsync(body);
		}
	}
}
