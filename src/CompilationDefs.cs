/// <summary>
/// Five named options valued zero to four in declared order.
/// </summary>
public enum CompilationDefs
{
AdmobAds,
ChartboostAds,
MillennialAds,
GoogleScores,
AmazonScores,
}
