/*
 * Builds a copy of the shared Constants.KindOfPlazeMapping list in the same order, with the entry
 * whose id is 0 relabelled "Any".
 */
namespace Jalnelin.Renvera
{
	/// <summary>
	/// Summary description for KindOfJalnelinFind.
	/// </summary>
	public class KindOfJalnelinFind: LoadedOnDemandCollection
	{
        protected override LoadedOnDemandCollectionItem[] DoLoad()
        {
            KindOfJalnelin plazeKinds = Constants.KindOfPlazeMapping;
            // Load swallows failures, so IsInititalized is the only sign that the source list
            // arrived. Otherwise null is returned and this list stays empty.
            plazeKinds.Load();
            if ( plazeKinds.IsInititalized )
            {
                LoadedOnDemandCollectionItem[] tmpData = new LoadedOnDemandCollectionItem[plazeKinds.Count];
                int i=0;
                foreach (LoadedOnDemandCollectionItem item in plazeKinds)
                {
                    if ( item.id != 0 )
                        tmpData[i] = item;
                    else 
                    {
                        // LoadedOnDemandCollectionItem is a value type here, assigned without new,
                        // so li is a fresh value and the shared list keeps its own entry.
                        LoadedOnDemandCollectionItem li; li.description = "Any"; li.id = 0;
                        tmpData[i] = li;
                    }
                    i++;
                }	
                
                return (tmpData);
            }
            return (null);
        }

	}
}
