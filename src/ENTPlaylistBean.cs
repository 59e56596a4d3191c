/*
 * Holds the server's playlist shape, a topic with an optional IP logo and its albums. It also
 * holds the flat album entry that ENTMovieModel builds and the movie scroller shows.
 */
using System.Collections.Generic;
public class ENTPlaylistBean{

    public int id;
    public string ipLogo;
    public string name;
    public string ipDefContent;
    public string defAlbumPic;
    public List<ENTVideoAlbumDtoBean> albums;
}

public class ENTVideoAlbumDtoBean {

    public int id { get; set; }
    public string name { get; set; }
    public PicsBean pics { get; set; }
    public string desc { get; set; }
    public int sets { get; set; }
    public bool isIP;
    public bool isRecent;
    public bool isHistroy;
    public bool isRecommand;
    public string defAlbumPic;
}
