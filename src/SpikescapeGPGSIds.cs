/// <summary>
/// Holds a compile-time constant leaderboard identifier string.
/// </summary>
public static class SpikescapeGPGSIds {
	/// <summary>
	/// Being const, this value is copied into callers at compile time.
	/// </summary>
	public const string leaderboard_spikescape_leaderboard = "YOUR_LEADERBOARD_ID";
}
