/// <summary>
/// The store type specifies which platform the application is running at. This is to toggle the 
/// feature that may allow custom text instead of price text for in app purchase which will be 
/// rejected by app store review.  
/// </summary>
public enum StoreType
{
	/// <summary>
	/// Chooses price text behaviour for each store.
	/// </summary>
	GPlay,
	AMZ,
	IOS,
	Appota,
	Other
}
