/// <summary>
/// Plain data holder grouping seconds, watchSeqId and videoId properties together.
/// </summary>
public class UserWatchMovieBehavior {
	public int seconds { get; set; }
	public long watchSeqId { get; set; }
	public int videoId { get; set; }
}
