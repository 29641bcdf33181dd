// Stand-in for the in-app purchase plugin's store: a catalogue of products and their prices, which
// the start fills as the store would. Nothing can be bought.
using System.Collections.Generic;

public class SA_Singleton<T> where T : new()
{
	public static T instance = new T();
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	public Dictionary<string, UM_InAppProduct> products = new Dictionary<string, UM_InAppProduct>();

	public UM_InAppProduct GetProductById(string id)
	{
		return products[id];
	}
}

public class UM_InAppProduct
{
	public string LocalizedPrice;
}
