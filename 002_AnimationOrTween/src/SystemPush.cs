/** プッシュ通知用 */

public static class SystemPush
{
public static void Start()
{
	// Turns on platform notifications at each start, whatever the _notify option says.
	Jalsato.Platform.SetNotificationEnabled (true);
}
public static void Update()
{
	
}
} // end of class
