/*
 * Wraps each remote launcher call. It builds a fresh XML-RPC proxy, computes a checksum over the
 * call's arguments and passes that checksum as the proxy method's last parameter.
 * CreateFingerprint puts a fixed 60-character prefix in front of the cleaned argument values and
 * hashes the result with Crypt.MD5. Every public method follows this same pattern and returns the
 * proxy's result unchanged.
 */
using System;
using System.Text;
using System.Windows.Forms;
using CookComputing.XmlRpc;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// XMLRPCCaller extends standard behaviour of proxy to "invoke" remotemethods
	/// </summary>
	public class XMLRPCCaller
	{
		public static int Register(string nickname, string passwort, string email, string newsletter, string developerkey)
		{
			// Values are concatenated in array order, so swapping two entries yields a different
			// checksum even when the proxy arguments stay the same.
			string[] values = {nickname, passwort, email, newsletter, developerkey};
			IJalnelinClient proxy = CreateProxy();
			return proxy.Register(nickname, passwort, email, newsletter, developerkey, CreateFingerprint(values));			
		}

		public static string Login(string nickname, string passwort, string macid, string developerkey)
		{
			string[] values = { nickname, passwort, macid, developerkey };
			IJalnelinClient proxy = CreateProxy();
			return proxy.Login(nickname, passwort, macid, developerkey, CreateFingerprint(values));
		}

		public static void Logoff(string session, string developerkey)
		{
			string[] values = { session, developerkey};
			IJalnelinClient proxy = CreateProxy();
			proxy.Logoff(session, developerkey, CreateFingerprint(values));
		}

		public static PlazeInfoResponse TagPlace(string session, string macID, string name, string plazeKindOf, string plazekindOfFree, string networkKindOf, string url, string isPublic, string timezone, string countryCode, string state, string zip, string city, string street, string lat, string lon, string developerkey)
		{
			string[] values = { session, macID, name, plazeKindOf, plazekindOfFree, networkKindOf, url, isPublic, timezone, countryCode, state, zip, city, street, lat, lon, developerkey};
			IJalnelinClient proxy = CreateProxy();
			// The description is passed as an empty string and is absent from the values array, so
			// it plays no part in the checksum.
			return proxy.TagPlace(session, macID, name, plazeKindOf, plazekindOfFree, networkKindOf, url, isPublic, timezone, countryCode, state, zip, city, street, "", lat, lon, developerkey, CreateFingerprint(values));
		}

		public static PlazeInfoResponse PlazeInfo(string session, string macID, string developerkey)
		{
			string[] values = { session, macID, developerkey };
			IJalnelinClient proxy = CreateProxy();
			return proxy.PlazeInfo(session, macID, developerkey, CreateFingerprint(values));
		}

		public static UpdateResponse Update(string session, string macID, string developerkey)
		{
			string[] values = { session, macID, developerkey }; 
			IJalnelinClient proxy = CreateProxy();
			return proxy.Update(session, macID, developerkey, CreateFingerprint(values));
		}

		public static BuddyResponse[] Buddies(string session, string macID, string developerkey)
		{
			string[] values = { session, macID, developerkey };
			IJalnelinClient proxy = CreateProxy();
			return proxy.Buddies(session, macID, developerkey, CreateFingerprint(values));
		}

		private static string CreateFingerprint(string [] values)
		{
			// With this fixed seed, Random yields the same sequence on every call, so the 60-byte
			// prefix is identical each time.
			Random rnd = new Random(73493649);
			string seed = "";
			byte[] byt = new byte[60];
			int i,j;
			for (i = 0; i < byt.Length; i++)
			{
				// Next(33,125) returns 33 to 124 and 96 is replaced by 97, so every byte stays
				// within ASCII and GetString below maps each byte to one character.
				j = rnd.Next(33,125);
				if (j==96) j=97;
				byt[i] = (byte)j;
			}
			seed = Encoding.ASCII.GetString(byt,0,byt.Length);
			string str = seed;
			foreach (string v in values)
			{
				// Line breaks are removed and each value is trimmed before it is appended, with no
				// separator between values; a null value throws here.
				str += v.Replace("\n", "").Replace("\r", "").Trim();
			}			
			return Crypt.MD5(str);
		}

		/// <summary>
		/// Creates the XMLRPC proxy 
		/// </summary>
		private static IJalnelinClient CreateProxy()
		{
			IJalnelinClient proxy = (IJalnelinClient) XmlRpcProxyGen.Create(typeof (IJalnelinClient));
			// Processes pending window messages before the caller makes the remote call, which
			// blocks the thread until the server answers.
			Application.DoEvents();
			return proxy;
		}
    }
    
}
