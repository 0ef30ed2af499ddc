/*
 * Reads hardware, operating system, network and account details through WMI queries on Win32
 * classes and returns them as text. Each method opens its own ManagementClass, enumerates
 * instances and disposes both; no state is shared, so calls can come in any order. Single-value
 * methods stop at the first instance, while firstOnly methods join all instances with separators
 * unless told to stop after one. Some methods catch query failures and return null or empty text;
 * the rest let WMI exceptions reach the caller, and several report a missing property as the
 * literal text "Null".
 */
using System;
using System.Linq;
using System.Management;

namespace LordaLia.SelmeRio.OwlWindowsForms
{
    /// <summary>
    ///     Create a Hardware Info for the current platform that is unique.
    /// </summary>
    public static class HardwareInfo
    {
        /// <summary>
        /// Falls back in order: system UUID, then BIOS serial number, then the environment's
        /// machine name. Only null moves on to the next source, so an empty string from WMI is
        /// returned as is.
        /// </summary>
        public static string GetMachineID()
        {
            return GetSystemUUID() ?? GetBIOSserNo() ?? Environment.MachineName;
        }

        /// <summary>
        /// The return inside the loop ends enumeration after the first Win32_ComputerSystemProduct
        /// instance, and the using blocks still dispose. Null comes back when there is no instance,
        /// the property is null, or the query throws.
        /// </summary>
        public static string GetSystemUUID()
        {
            try
            {
                using (var mc = new ManagementClass("Win32_ComputerSystemProduct"))
                using (var moc = mc.GetInstances())
                    foreach (var mo in moc)
                        return ((ManagementObject)mo)["UUID"]?.ToString();
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Same first-instance pattern for the baseboard serial number, with null on no instance, a
        /// null property or any exception.
        /// </summary>
        public static string GetBoarSN()
        {
            try
            {
                using (var mc = new ManagementClass("Win32_BaseBoard"))
                using (var moc = mc.GetInstances())
                    foreach (var mo in moc.Cast<ManagementObject>())
                        return mo["SerialNumber"]?.ToString();
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Has no try/catch, so WMI errors propagate. Returns empty text when no baseboard instance
        /// exists and "Null" when the property is null.
        /// </summary>
        public static string GetBoardMaker()
        {
            var strBoardMaker = string.Empty;

            using (var mc = new ManagementClass("Win32_BaseBoard"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                {
                    strBoardMaker = mo["Manufacturer"] == null ? "Null" : (string)mo["Manufacturer"];
                    break;
                }

            return strBoardMaker;
        }

        /// <summary>
        /// Same pattern as GetBoardMaker, reading Product from the first baseboard.
        /// </summary>
        public static string GetBoardProductId()
        {
            var strProductId = string.Empty;
            using (var mc = new ManagementClass("Win32_BaseBoard"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                {
                    strProductId = mo["Product"] == null ? "Null" : (string)mo["Product"];
                    break;
                }

            return strProductId;
        }

        /// <summary>
        /// First BIOS instance's Manufacturer; empty text without an instance, and "Null" for a
        /// null property.
        /// </summary>
        public static string GetBIOSmaker()
        {
            var strBIOSmaker = string.Empty;
            using (var mc = new ManagementClass("Win32_BIOS"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                {
                    strBIOSmaker = mo["Manufacturer"] == null ? "Null" : (string)mo["Manufacturer"];
                    break;
                }

            return strBIOSmaker;
        }

        /// <summary>
        /// Second source for GetMachineID; returns null on any failure so the caller can fall
        /// through to the machine name.
        /// </summary>
        public static string GetBIOSserNo()
        {
            try
            {
                using (var mc = new ManagementClass("Win32_BIOS"))
                using (var moc = mc.GetInstances())
                    foreach (var mo in moc.Cast<ManagementObject>())
                        return mo["SerialNumber"]?.ToString();
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// First BIOS instance's Caption, with the same empty and "Null" results as the other BIOS
        /// getters.
        /// </summary>
        public static string GetBIOScaption()
        {
            var strBIOSname = string.Empty;
            using (var mc = new ManagementClass("Win32_BIOS"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                {
                    strBIOSname = mo["Caption"] == null ? "Null" : (string)mo["Caption"];
                    break;
                }

            return strBIOSname;
        }

        //Return a processor description
        public static string GetProcessorInfo(bool firstOnly)
        {
            var strInfo = string.Empty;
            using (var mc = new ManagementClass("win32_processor"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                {
                    strInfo += mo["Name"] == null ? "Null" : (string)mo["Name"];
                    // The replacements run on the whole accumulated string on each pass, so
                    // earlier processors' text is processed again. Double spaces collapse
                    // pairwise, e.g. "A(R)  B" becomes "A® B".
                    strInfo = strInfo.Replace("(TM)", "™").Replace("(tm)", "™").Replace("(R)", "®").Replace("(r)", "®")
                        .Replace("(C)", "©").Replace("(c)", "©").Replace("    ", " ").Replace("  ", " ");
                    strInfo += ", " + (mo["Caption"] == null ? "Null" : (string)mo["Caption"]) +
                               ", " + (mo["SocketDesignation"] == null ? "Null" : (string)mo["SocketDesignation"]);
                    if (firstOnly)
                        break;

                    // Every processor line ends with CRLF, including the last one, when firstOnly
                    // is false; with firstOnly true the loop exits before adding it.
                    strInfo += "\r\n";
                }

            return strInfo;
        }


        //Return a hardware identifier
        public static string GetProcessorId(bool firstOnly)
        {
            // Two processors with firstOnly false give "A; B; ", trailing separator included. A
            // missing ID adds nothing but keeps its separator. Any exception discards the partial
            // text and returns null.
            var strInfo = string.Empty;
            try
            {
                using (var mc = new ManagementClass("win32_processor"))
                using (var moc = mc.GetInstances())
                    foreach (var mo in moc.Cast<ManagementObject>())
                    {
                        strInfo += mo["processorID"]?.ToString() ?? string.Empty;
                        if (firstOnly)
                            break;

                        strInfo += "; ";
                    }
            }
            catch
            {
                strInfo = null;
            }

            return strInfo;
        }

        public static string GetCPUManufacturer(bool firstOnly)
        {
            var strInfo = string.Empty;
            // Not wrapped in try/catch, unlike GetProcessorId, so query errors propagate.
            using (var mc = new ManagementClass("win32_processor"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                {
                    strInfo += mo["Manufacturer"] == null ? "Null" : (string)mo["Manufacturer"];
                    if (firstOnly)
                        break;

                    strInfo += "; ";
                }

            return strInfo;
        }

        public static string GetCPUCurrentClockSpeed(bool firstOnly)
        {
            var strInfo = string.Empty;
            using (var mc = new ManagementClass("win32_processor"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                {
                    // A missing clock speed is written as "0", so a result of 0 does not mean the
                    // property existed.
                    strInfo += (mo["CurrentClockSpeed"] ?? 0).ToString();
                    if (firstOnly)
                        break;

                    strInfo += "; ";
                }

            return strInfo;
        }

        public static double? GetCpuSpeedInGHz()
        {
            // Stays null when there is no processor or the first one has no clock speed; only the
            // first processor is read.
            double? cpuSpeed = null; //default value
            using (var mc = new ManagementClass("win32_processor"))
            using (var moc = mc.GetInstances())
                foreach (var item in moc.Cast<ManagementObject>())
                {
                    if (item.Properties["CurrentClockSpeed"].Value == null)
                        break;
                    // The value is unboxed as UInt32 and scaled by 0.001, e.g. 2400 becomes 2.4.
                    cpuSpeed = 0.001 * (UInt32)item.Properties["CurrentClockSpeed"].Value;
                    break;
                }

            return cpuSpeed;
        }

        public static string GetNoRamSlots()
        {
            var retVal = string.Empty;
            using (var mc = new ManagementClass("Win32_PhysicalMemoryArray"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                {
                    // Reads MemoryDevices from the first memory array only; null becomes "0", and
                    // no array gives empty text.
                    retVal = (mo["MemoryDevices"] ?? 0).ToString();
                    break;
                }

            return retVal;
        }

        public static string GetPhysicalMemory()
        {
            // Sums Capacity over every module, skipping nulls. Two 8589934592-byte modules give
            // 17179869184 bytes, and two integer divisions by 1024 give "16384MB"; no modules
            // gives "0MB".
            long nPhysicalMemory = 0;
            using (var mc = new ManagementClass("Win32_PhysicalMemory"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                    if (mo["Capacity"] != null)
                        nPhysicalMemory += Convert.ToInt64(mo.Properties["Capacity"].Value);

            return nPhysicalMemory / 1024 / 1024 + "MB";
        }

        //Return a hardware's HardDiskId
        public static string GetHDDSerialNo(bool firstOnly)
        {
            // Walks every logical disk. A disk without a volume serial adds only its separator,
            // and a query failure returns null.
            var strInfo = string.Empty;
            try
            {
                //Win32_DiskPartition           Physical device(s)
                //Win32_LogicalDiskToPartition  Logical device(s)
                //Win32_LogicalDisk             The most logical device(s)
                using (var mc = new ManagementClass("Win32_LogicalDisk"))
                using (var moc = mc.GetInstances())
                    foreach (var mo in moc.Cast<ManagementObject>())
                    {
                        strInfo += mo["VolumeSerialNumber"]?.ToString() ?? string.Empty;
                        if (firstOnly)
                            break;

                        strInfo += "; ";
                    }
            }
            catch
            {
                strInfo = null;
            }

            return strInfo;
        }

        public static string GetHDDSerialNo(string diskSymbol)
        {
            //Win32_DiskPartition           Physical device(s)
            //Win32_LogicalDiskToPartition  Logical device(s)
            //Win32_LogicalDisk             The most logical device(s)
            var strInfo = string.Empty;
            try
            {
                // diskSymbol is a bare drive letter because the colon is appended here, so "C"
                // selects DeviceID 'C:'.
                using (var disk = new ManagementObject("Win32_LogicalDisk.DeviceID='" + diskSymbol + ":'"))
                {
                    // Get loads the object's properties. If it fails, the catch leaves the result
                    // as empty text, not null.
                    disk.Get();
                    strInfo = disk["VolumeSerialNumber"] == null ? "Null" : (string)disk["VolumeSerialNumber"];
                }
            }
            catch
            {
                // ignored
            }

            return strInfo;
        }

        public static string GetCdRomDrive()
        {
            // Only the first CD-ROM drive is read; the result is empty text when there is none.
            var strInfo = string.Empty;
            using (var mc = new ManagementClass("Win32_CDROMDrive"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                {
                    strInfo += mo["Drive"] == null ? "Null" : (string)mo["Drive"];
                    break;
                }

            return strInfo;
        }

        public static string GetComputerName()
        {
            var strComputerName = string.Empty;
            // Reads Name from the first Win32_ComputerSystem instance, or "Null" when it is
            // missing.
            using (var mc = new ManagementClass("Win32_ComputerSystem"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                {
                    strComputerName = mo["Name"] == null ? "Null" : (string)mo["Name"];
                    break;
                }

            return strComputerName;
        }

        public static string GetOSInfo()
        {
            string strInfo;
            using (var mc = new ManagementClass("Win32_OperatingSystem"))
            using (var moc = mc.GetInstances())
            {
                strInfo = string.Empty;
                foreach (var mo in moc.Cast<ManagementObject>())
                {
                    // Only Caption is trimmed before the three parts are joined with ", ".
                    strInfo = (mo["Caption"] == null ? "Null" : ((string)mo["Caption"]).Trim()) + ", "
                            + (mo["Version"] == null ? "Null" : (string)mo["Version"]) + ", " //e.g. 5.1.2600
                            + (mo["OSArchitecture"] == null ? "Null" : (string)mo["OSArchitecture"]);
                    break;
                }
            }

            return strInfo;
        }

        public static string GetWindowsProductId()
        {
            var strInfo = string.Empty;
            // SerialNumber of the first operating system instance, or "Null".
            using (var mc = new ManagementClass("Win32_OperatingSystem"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                {
                    strInfo = mo["SerialNumber"] == null ? "Null" : (string)mo["SerialNumber"];
                    break;
                }

            return strInfo;
        }

        //Return MAC address of ethernet adapters
        public static string GetMACAddress(bool firstOnly)
        {
            var strInfo = string.Empty;
            using (var mc = new ManagementClass("Win32_NetworkAdapterConfiguration"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                    if (mo["IPEnabled"] != null && (bool)mo["IPEnabled"])
                    {
                        strInfo += mo["MacAddress"] == null ? "Null" : (string)mo["MacAddress"];
                        if (firstOnly)
                            break;

                        strInfo += "; ";
                    }

            // Colons become dashes after joining, e.g. "00:1A:2B:3C:4D:5E" becomes
            // "00-1A-2B-3C-4D-5E".
            strInfo = strInfo.Replace(":", "-");
            return strInfo;
        }

        //Return default IP gateway of ethernet adapters
        public static string GetDefaultIPGateway(bool firstOnly)
        {
            var strInfo = string.Empty;
            using (var mc = new ManagementClass("Win32_NetworkAdapterConfiguration"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                    if (mo["IPEnabled"] != null && (bool)mo["IPEnabled"])
                    {
                        object oGateway = null;
                        var oGateways = mo["DefaultIPGateway"];
                        oGateway = oGateways;
                        // Only each adapter's first gateway is used. Adapters with a null or empty
                        // list add neither text nor separator.
                        if (oGateways != null && ((string[])oGateway).Length > 0)
                        {
                            strInfo += ((string[])oGateway)[0];
                            if (firstOnly)
                                break;

                            strInfo += "; ";
                        }
                    }

            // The same colon replacement also rewrites IPv6 gateways, e.g. "fe80::1" becomes
            // "fe80--1".
            strInfo = strInfo.Replace(":", "-");
            return strInfo;
        }

        public static string GetLocalAccountNames()
        {
            var strInfo = string.Empty;
            using (var mc = new ManagementClass("Win32_UserAccount"))
            using (var moc = mc.GetInstances())
                foreach (var mo in moc.Cast<ManagementObject>())
                    if ((bool)mo["LocalAccount"])
                    {
                        strInfo += mo["Name"].ToString();
                        strInfo += "; ";
                    }

            return strInfo;
        }
    }
}
