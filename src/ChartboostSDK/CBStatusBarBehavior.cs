/*
 * Three status bar behaviors with implicit values 0 to 2, so Ignore is the default value.
 */
namespace ChartboostSDK
{
	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect
	}
}
