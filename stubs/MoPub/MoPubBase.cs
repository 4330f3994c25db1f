// Stand-in for the MoPub ads SDK: the shared base of the platform classes (banner positions).
public class MoPubBase
{
	public enum AdPosition { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

	protected MoPubBase() { }
}
