using Jalnelin.Renvera;

namespace Jalnelin.Utilities
{
	/// <summary>
	/// The radius of a search for Plazes; its id goes to the site as "vicinity".
	/// </summary>
	public class RadarScopesJalnelin : LoadedOnDemandCollection
	{
		protected override LoadedOnDemandCollectionItem[] DoLoad()
		{
			// A fixed local list; id 1 is the nearest scope.
			LoadedOnDemandCollectionItem[] result = new LoadedOnDemandCollectionItem[4];
			result[0].description = "1 km"; result[0].id = 1;
			result[1].description = "5 km"; result[1].id = 2;
			result[2].description = "25 km"; result[2].id = 3;
			result[3].description = "100 km"; result[3].id = 4;
			return (result);
		}
	}
}
