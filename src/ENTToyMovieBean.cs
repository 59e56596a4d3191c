/*
 * Data shapes for toy videos. ENTToyMovieBean and ENTToyMovieAlbumBean extend BaseBean with
 * properties. ENTToyMoviePlaylistBean groups a playlist's logos and videos, and ENTToyMovieDtoBean
 * is the row type that the movie adapters bind and lay out.
 */
using System.Collections.Generic;
using AssemblyCSharp;

//玩具系列视频
public class ENTToyMovieBean:BaseBean
{
	public int albumId{ get; set; }

	public string name{ get; set; }

	public PicsBean pics{ get; set; }

	public string desc{ get; set; }

	public int sets{ get; set; }

	public int setNo{ get; set; }

	public int  isRecommend{ get; set; }


	public int videoId{ get; set; }

	public string albumName{ get; set; }

}

public class ENTToyMoviePlaylistBean
{
	public int id;
	public string ipLogo;
	public string ipLogo2;
	public string name;
	public string ipDefContent;
	public string defVideoPic;
	/// <summary>
	/// Each entry is one row of the kind that ENTToyMovieScrollAdapter and ENTToyMovieIPAdapter
	/// display.
	/// </summary>
	public List<ENTToyMovieDtoBean> videos;
}

public class ENTToyMovieDtoBean
{
	public int albumId;
	public string name;
	public PicsBean pics;
	public int setNo;
	public int sets;
	public int videoId;
	public string playUrl;
	/// <summary>
	/// ENTToyMovieScrollAdapter checks isRecent before isIP, so a bean with both flags set is laid
	/// out as a recent item.
	/// </summary>
	public bool isIP;
	public bool isRecent;
	public bool isHistroy;
	public bool isRecommand;
	public string defVideoPic;
	/// <summary>
	/// ENTToyMovieIPAdapter sets this to true on every bean it binds.
	/// </summary>
	public bool isThirdFloor;
}

public class ENTToyMovieAlbumBean:BaseBean
{
	public int id{ get; set; }

	public string name{ get; set;}

	public PicsBean pics{ get; set; }

	public string desc{ get; set; }

	public int sets{ get; set; }
}
