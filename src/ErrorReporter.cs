/*
 * Forwards every logged error and exception to analytics. Awake keeps the component alive across
 * scene loads and registers HandleLog as the log callback, which sends one event named error
 * holding the message, stack trace and log type.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Miscellaneous/Error Reporter")]
public class ErrorReporter : MonoBehaviour {
	
	public void Awake()
	{
		DontDestroyOnLoad(this);
		Application.RegisterLogCallback( HandleLog );
	}

	private static void HandleLog(string logString, string stackTrace, LogType type)
	{
		if ( type == LogType.Error || type == LogType.Exception )
		{
			// Mixpanel event uses this format
			const string EventName = "error";
			Dictionary<string, object> properties = new Dictionary<string, object>();
			properties.Add( "message", logString );
			properties.Add( "stack_trace", stackTrace );
			properties.Add( "type", type.ToString() );
			Mixpanel.SendEvent( EventName, properties );
		}
	}
}
