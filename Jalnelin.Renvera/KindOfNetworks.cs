/*
 * Loads the Plaze tech classes over XML-RPC through an IJalnelinClient proxy.
 * LoadedOnDemandCollection keeps the result after the first successful call.
 */
namespace Jalnelin.Renvera
{
	using CookComputing.XmlRpc;

	/// <summary>
	/// Summary description for KindOfNetworks.
	/// </summary>
	public class KindOfNetworks : LoadedOnDemandCollection
	{
        protected override LoadedOnDemandCollectionItem[] DoLoad()
        {
            IJalnelinClient proxy = (IJalnelinClient)XmlRpcProxyGen.Create(typeof(IJalnelinClient));
            System.Windows.Forms.Application.DoEvents();
            return proxy.GetPlazeTechClasses("YOUR_API_KEY");
        }
	}
}
