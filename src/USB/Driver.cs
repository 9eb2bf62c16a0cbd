/*
 * Finds attached disk drives whose PnP device ID carries a known model marker and maps that marker
 * to a drive letter through WMI. GetDiskDrivers walks Win32_DiskDrive and ParseSerialNumber picks
 * out the marker. GetLogicalDisk follows Win32_LogicalDiskToPartition from the disk index to its
 * logical disk, and GetValue pulls the quoted IDs out with the two regex patterns.
 */
using System;
using System.Management;
using System.Text.RegularExpressions;
using System.Collections;

namespace ElroTo.USB {
	class Driver {
		#region S1_静态变量
		
		#region 特征字符
		/// <summary>
		/// Order matters here: ParseSerialNumber returns the first listed marker it finds, so T3V1
		/// wins if an ID contained both.
		/// </summary>
		static string[] PREFIX_SERIAL = new string[] {"T3V1","T4V1"};
		
		#endregion
		
		#region UDISK相关字符串
		static string REG_DISKPARTITION = "Win32_DiskPartition.DeviceID=\"([^{}]*)\"";
		static string REG_LOGICALDISK = "Win32_LogicalDisk.DeviceID=\"([^{}]*)\"";
		#endregion

		#endregion
		#region S1_获取磁盘
		/// <summary>
		/// Obtains the list of removable drivers.
		/// </summary>
		/// <returns></returns>
		public static Hashtable GetDiskDrivers() {
			Hashtable drivers = new Hashtable();
			ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
			ManagementObjectCollection queryCollection = query.Get();
			foreach (ManagementObject mo in queryCollection) {
				string pnpDeviceID = mo["PNPDeviceID"].ToString();
				if (pnpDeviceID != null) {
					string serialNumber = ParseSerialNumber(pnpDeviceID);
					if (serialNumber != null) {
						int physicalSerialNumber = Convert.ToInt32(mo["Index"]);
						string logicalDisk = GetLogicalDisk(physicalSerialNumber);
						if (logicalDisk != null) {
							try{
								// Keys are model markers, so a second drive of the same model
								// makes Add throw and is dropped. The first drive found is kept.
								drivers.Add (serialNumber, logicalDisk);
							}catch{
							}
						}
					}
				}
			}
			query.Dispose();
			return drivers;
		}
		#endregion
		#region S2_用于获取特征字符串及盘符
		/// <summary>
		/// Parse the serial number as a device identifier my hardware, 特征UDISK字符串.
		/// </summary>
		private static string ParseSerialNumber(string pnpDeviceID) {
			// Only the last backslash-separated segment is searched, split on '&'. For example,
			// "USBSTOR\DISK&VEN_X\T4V1&0" gives parts {"T4V1","0"}, so T4V1 is returned.
			string[] devs = pnpDeviceID.Split('\\');
			if (devs.Length > 0) {
				devs = devs[devs.Length - 1].Split('&');
				foreach (string prefix in PREFIX_SERIAL) {
					for (int i = 0; i < devs.Length; i++) {
						if (devs[i].Contains(prefix)){
							return prefix;
						}
					}
				}
			}
			return null;
		}	
		
		/// <summary>
		/// GetLogicalDisk.
		/// </summary>
		private static string GetLogicalDisk(int physicalSerialNumber) {
			try {
				string logicDisk = null;
				//prepare partition specific of the driver
				string diskPartition = "Disk #" + physicalSerialNumber + ",";
				ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDiskToPartition");
				ManagementObjectCollection queryCollection = query.Get();
				foreach (ManagementObject mo in queryCollection) {
					string antecedent = mo["Antecedent"].ToString();
					string physicalDiskPartition = GetValue(antecedent, REG_DISKPARTITION);
					// Partition IDs look like "Disk #1, Partition #0". Only the prefix up to the
					// comma after the disk number is compared, so disk 1 does not match disk 10,
					// and the first matching mapping supplies the drive letter.
					if (String.Compare(physicalDiskPartition, 0, diskPartition, 0, diskPartition.Length) == 0) {
						string dependent = mo["Dependent"].ToString();
						logicDisk = GetValue(dependent, REG_LOGICALDISK);
						break;
					}
				}
				query.Dispose();
				return logicDisk;
			} catch (BadImageFormatException e) {
				string mStr = e.Message;
				return null;
			}
		}
		#endregion
		#region S3_用于正则匹配盘符
		private static string GetValue(string str, string regex) {
			Regex re = new Regex(regex);
			Match m = re.Match(str);
			// Groups.Count includes group 0, so it is at least 1 on success. Both patterns define
			// group 1 as the quoted ID.
			if (m.Success && m.Groups.Count > 0) {
				return m.Groups[1].Value;
			} else {
				return null;
			}
		}
		#endregion
	}
}
