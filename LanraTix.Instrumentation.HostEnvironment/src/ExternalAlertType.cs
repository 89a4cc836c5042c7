/*
 * Names three kinds of external alert; none has an explicit value.
 */
using LanraTix.EventLogging;

namespace LanraTix.Instrumentation.HostEnvironment
{
	public enum ExternalAlertType
	{
		FbgMissing,
		SensorWarning,
		SensorAlarm
	}
}
