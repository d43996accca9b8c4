/*
 * Loads the INI settings beside this exe and prints nine of them on one line, joined with '|', for
 * UtilsTests to compare.
 */
using System;
using IPSurveillance.Utils;

static class Program
{
	static void Main()
	{
		StaticData.InitCustomINISettings();
		CustomINISettings s = StaticData.INISettings;
		Console.WriteLine(string.Join("|", s.AppProductLongName, s.AppProductShortName, s.DefaultDeviceAccount, s.DefaultAppAccount,
			s.VersionTailString, s.DisplayLivePerformance, s.DisplayFlowRateOnLiveMonitorChannel, s.DisplayFlowRateOnSettingsChannel, s.DisplayMultiLngUI));
	}
}
