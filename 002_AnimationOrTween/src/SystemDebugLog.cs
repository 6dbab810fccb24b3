/*
 * Provides a logging interface whose methods all have empty bodies, so calls such as SoundSE's
 * buffer calls record nothing.
 */
using UnityEngine;


public class SystemDebugLog
{
	public enum LogType
	{
		Notice = 0,
		Warning,
		Error,
	}

	public static void log( string log, LogType type = LogType.Notice )
	{
	}
	
	public static void buffer( string log )
	{
	}
	
	public static void clearBuffer()
	{
	}
	
	public static void dumpBuffer( string fileNamePrefix )
	{
	}
}
