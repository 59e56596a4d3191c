/// <summary>
/// Toy record bound to toy scroller cells. Its last flag marks an entry that ENTBuyToyAdapter shows
/// as a narrower end cell.
/// </summary>
public class ENTToyBean:BaseBean
{
	public ENTToyBean()
	{
	}
	public int id
	{
		get;
		set;
	}

	public string name
	{
		get;
		set;
	}

	public string url
	{
		get;
		set;
	}

	public string purchaseUrl
	{
		get;
		set;
	}

	public PicsBean pics
	{
		get;
		set;
	}

	public string desc
	{
		get;
		set;
	}

	public int productId;
	public bool first;
	public bool last;
}
