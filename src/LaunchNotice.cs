/*
 * Holds a static ShowOnce method with a private static flag, noticeShown, beside it.
 */
namespace BrileRa
{
	internal class LaunchNotice
	{
		internal static void ShowOnce()
		{
		}

		private static bool noticeShown;
	}
}
