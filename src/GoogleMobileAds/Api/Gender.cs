/*
 * Gender values for an ad request, with Unknown as the enum's default 0.
 */
namespace GoogleMobileAds.Api
{
	public enum Gender
	{
		Unknown = 0,
		Male = 1,
		Female = 2,
	}
}
