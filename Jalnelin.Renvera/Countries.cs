using System;
using System.IO;
using System.Text;
using System.Web;
using CookComputing.XmlRpc;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// A countries dictionary
	/// </summary>
	public class Countries : LoadedOnDemandDictionary
	{
		/// <summary>
		/// Loads items
		/// </summary>
		/// <remarks>
		/// First function loads items from cache. If items were not found in the 
		/// cache, the function loads them from our webserver and stores in the cache
		/// </remarks>
		/// <returns>The country items</returns>
		protected override LoadedOnDemandDictionaryItem[] DoLoad()
		{
			LoadedOnDemandDictionaryItem[] items = LoadFromCache();
			if (items == null || items.Length == 0)
			{
				items = LoadFromServer();
				WriteCache(items);
			}

			return items;
		}

		/// <summary>
		/// Load the items from local cache
		/// </summary>
		/// <returns>The country items</returns>
		private LoadedOnDemandDictionaryItem[] LoadFromCache()
		{
			string cacheFileName = this.CacheFileName;

			if (!File.Exists(this.CacheFileName))
				return null;

			// If the cache if older than 30 days, don't use it
			DateTime lastWriteTime = File.GetLastWriteTime(this.CacheFileName);
			DateTime olderThan = DateTime.Now.Subtract(new TimeSpan(30, 0, 0, 0));
			if (lastWriteTime < olderThan)
				return null;

			FileStream fs = null;
			BinaryReader br = null;
			LoadedOnDemandDictionaryItem[] items = null;
			try
			{
				fs = new FileStream(cacheFileName, FileMode.Open, FileAccess.Read);
				br = new BinaryReader(fs, System.Text.Encoding.UTF8);

				int itemCount = br.ReadInt32();
				if (itemCount >= 0)
				{
					StringBuilder checkSumBase = new StringBuilder(itemCount * 25); // Assume average length of 25 characters per item
					items = new LoadedOnDemandDictionaryItem[itemCount];
					string signature = "";

					for (int i = 0; i < itemCount; i++)
					{
						items[i].key = br.ReadString();
						items[i].name = br.ReadString();

						checkSumBase.Append(items[i].key).Append(items[i].name);
					}

					signature = br.ReadString();

					if (signature != Crypt.MD5(checkSumBase.ToString()))
						items = null;
				}
			}
			catch (Exception)
			{
				items = null;
			}
			finally
			{
				if (br != null)
					br.Close();
				if (fs != null)
					fs.Close();
			}

			return items;
		}

		/// <summary>
		/// Store items in the cache
		/// </summary>
		/// <param name="items">Country items</param>
		private void WriteCache(LoadedOnDemandDictionaryItem[] items)
		{
			FileStream fs = null;
			BinaryWriter bw = null;

			try
			{
				fs = new FileStream(this.CacheFileName, FileMode.Create, FileAccess.ReadWrite);
				bw = new BinaryWriter(fs, System.Text.Encoding.UTF8);

				bw.Write(items.Length);
				StringBuilder checkSumBase = new StringBuilder(items.Length * 25); // Assume average length of 25 characters per item

				foreach (LoadedOnDemandDictionaryItem item in items)
				{
					bw.Write(item.key);
					bw.Write(item.name);
					checkSumBase.Append(item.key).Append(item.name);
				}

				bw.Write(Crypt.MD5(checkSumBase.ToString()));
			}
			catch (Exception)
			{
			}
			finally
			{
				if (bw != null)
					bw.Close();
				if (fs != null)
					fs.Close();
			}
		}

		/// <summary>
		/// Returns the file name of the cache
		/// </summary>
		private string CacheFileName
		{
			get
			{
				string folder = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + 
					"\\jalnelin.com\\renvera\\";
				if (!Directory.Exists(folder))
					Directory.CreateDirectory(folder);

				return folder + "countries.cache";
			}
		}

		/// <summary>
		/// Load items from server
		/// </summary>
		/// <returns>The country items</returns>
		private LoadedOnDemandDictionaryItem[] LoadFromServer()
		{
			CountryValue[] countryValues = InvokeAPI();
			if (countryValues == null || countryValues.Length == 0)
				return null;

			LoadedOnDemandDictionaryItem[] countries = new LoadedOnDemandDictionaryItem[countryValues.Length];
			int i = 0;
			foreach (CountryValue countryValue in countryValues)
			{
				countries[i].name = countryValue.country;
				countries[i].key = countryValue.code;
				i++;
			}
			return countries;
		}

		/// <summary>
		/// Use the xml-rpc webservice API to get the countries
		/// </summary>
		/// <returns>The country values</returns>
		private CountryValue[] InvokeAPI()
		{
			IJalnelinClient proxy = (IJalnelinClient)XmlRpcProxyGen.Create(typeof(IJalnelinClient));
			System.Windows.Forms.Application.DoEvents();
			return proxy.GetCountryCodes("123");
		}
	}
}
