/*
 * Three consent states; Unknown is -1, so the enum's default value 0 is NoBehavioral, not Unknown.
 */
namespace ChartboostSDK
{
	public enum CBPIDataUseConsent
	{
		Unknown = -1,
		NoBehavioral = 0,
		YesBehavioral = 1
	}
}
