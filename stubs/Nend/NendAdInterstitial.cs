// Stand-in for the nend ad plugin (NendAdInterstitial): an ad service, not rebuilt.
// Load and Show show no ad.
public class NendAdInterstitial
{
	public static readonly NendAdInterstitial Instance = new NendAdInterstitial();

	/// <summary>
	/// Load and Show do nothing here, unlike the nend plugin.
	/// </summary>
	public void Load(string apiKey, string spotId)
	{
	}

	public void Show()
	{
	}
}
