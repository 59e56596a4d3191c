/// <summary>
/// Data holder for a movie album deserialized from the server: id, name, pictures, description and
/// sets.
/// </summary>
public class ENTMovieBean : BaseBean {
	public ENTMovieBean() {
	}

	public int id {
		get;
		set;
	}

	public string name {
		get;
		set;
	}

	public PicsBean pics {
		get;
		set;
	}

	public string desc {
		get;
		set;
	}

	public int sets {
		get;
		set;
	}
}
