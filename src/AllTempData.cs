// Values about the device kept for the whole run.
public class AllTempData
{
	public static AllTempData GetTempData = new AllTempData();

	public bool isiPhone4;
}
