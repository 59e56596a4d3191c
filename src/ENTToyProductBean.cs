/// <summary>
/// Toy product entry bound to ENTToyScrollAdapter list cells.
/// </summary>
public class ENTToyProductBean
{
	public int id;
	public string name;
	public string pic;
	public string listCoverPic;
}
