namespace Jalnelin.Renvera
{
	/// <summary>
	/// Summary description for KindOfJalnelinFind.
	/// </summary>
	public class KindOfJalnelinFind: LoadedOnDemandCollection
	{
        protected override LoadedOnDemandCollectionItem[] DoLoad()
        {
            // This is built from the plaze class list loaded from the server. It keeps the same
            // order and size, but the entry with id 0 is renamed "Any".
            KindOfJalnelin POM = Constants.KindOfPlazeMapping;
            POM.Load();
            if ( POM.IsInititalized )
            {
                LoadedOnDemandCollectionItem[] tmpData = new LoadedOnDemandCollectionItem[POM.Count];
                int i=0;
                foreach (LoadedOnDemandCollectionItem item in POM)
                {
                    if ( item.id != 0 )
                        tmpData.SetValue(item, i);
                    else 
                    {
                        LoadedOnDemandCollectionItem li; li.description = "Any"; li.id = 0;
                        tmpData.SetValue(li, i);
                    }
                    i++;
                }	
                
                return (tmpData);
            }
            // Returning null leaves this collection empty, so it is rebuilt on the next access.
            return (null);
        }

	}
}
