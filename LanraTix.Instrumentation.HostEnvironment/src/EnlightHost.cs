/*
 * Declares the host type and host class enums and, in a second namespace, byte-packed interop
 * structures and restart options.
 */
using System;
using System.Management;

namespace LanraTix.Instrumentation.HostEnvironment
{
	public enum EnlightHostType
	{
		UserDesktop,
		SI325,
		SI330,
		SM225,
		SM230,
		SI225,
		SI230,
		SI725,
		SI730,
		SP125,
		SP130
	}

	public enum EnlightHostClass
	{
		Desktop,
		Integrated, // SI325, SI330, SM225, SM230, SI225, SI230, SI725, SI730, SP125, SP130
	}
}

namespace Org.Mentalis.Utilities
{
    /// <summary>
    /// Pack = 1 leaves no padding between fields, so a LUID_AND_ATTRIBUTES occupies 12 bytes: an
    /// 8-byte LUID plus a 4-byte Attributes.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    internal struct LUID_AND_ATTRIBUTES
    {
        public LUID pLuid;
        public Int32 Attributes;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    internal struct TOKEN_PRIVILEGES
    {
        public Int32 PrivilegeCount;
        /// <summary>
        /// Holds room for exactly one privilege entry inline, which makes the structure 16 bytes.
        /// </summary>
        public LUID_AND_ATTRIBUTES Privileges;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    internal struct LUID
    {
        public Int32 LowPart;
        public Int32 HighPart;
    }

    /// <summary>
    /// The values are not sequential, and declaration order does not follow numeric order.
    /// </summary>
    internal enum RestartOptions
    {
        LogOff = 0,
        PowerOff = 8,
        Reboot = 2,
        ShutDown = 1,
        Suspend = -1,
        Hibernate = -2
    }
}
