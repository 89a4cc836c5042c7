/*
 * Drives output lines and a power switch through a native GPIO library that the static constructor
 * loads once. If the configuration call throws or returns nonzero, every later call does nothing.
 * Otherwise power is switched off and the outputs are reset. SetOutput keeps a cached state for
 * each line, so only changes reach the driver.
 */
using System.Runtime.InteropServices;

namespace LanraTix.Instrumentation.HostEnvironment
{
	internal class GpioController
	{
		private const string gpioInterfaceDllFilePath = @"Sensing Processor/sp125GPIO.dll";
		[DllImport(gpioInterfaceDllFilePath)]
		private static extern byte sp125GPIOConfig(byte val);
		[DllImport(gpioInterfaceDllFilePath)]
		private static extern byte sp125GPIOWriteBit(byte bitNumber, byte bitValue);
		[DllImport(gpioInterfaceDllFilePath)]
		private static extern byte sm125Power(byte bitValue);
		
		private const int mNumberOfOutputLines = 3;
		private static bool mDriverLoaded;
		private static bool[] mGpioStates;

		static GpioController()
		{
			mDriverLoaded = false;
			mGpioStates = new bool[mNumberOfOutputLines];
			try
			{
				// A missing DLL or entry point raises an exception here, which is caught so the
				// type still initializes.
				mDriverLoaded = (sp125GPIOConfig(0) == 0);
			}
			catch
			{
				mDriverLoaded = false;
			}
			if (mDriverLoaded == true)
			{
				InitializeGpio();
			}
		}

		private static void InitializeGpio()
		{
			SetPower(false);
			for (byte index = 0; index < GpioController.mNumberOfOutputLines; index++)
			{
				SetOutput(index, false);
				SetOutput(index, false);
				SetOutput(index, false);
			}
		}

		internal static void SetOutput(byte ouputNumber, bool enabled)
		{
			// ouputNumber must be 0 to 2; any other value makes the array index throw
			// IndexOutOfRangeException.
			if (mDriverLoaded == true)
				if (mGpioStates[ouputNumber] != enabled)
				{
					mGpioStates[ouputNumber] = enabled;
					sp125GPIOWriteBit(ouputNumber, (byte)(enabled == true ? 1 : 0));
				}
		}

		internal static void SetPower(bool enabled)
		{
			// Unlike the outputs, power is not cached, so each call reaches the driver.
			if (mDriverLoaded == true)
				sm125Power((byte)(enabled == true ? 1 : 0));
		}
	}
}
