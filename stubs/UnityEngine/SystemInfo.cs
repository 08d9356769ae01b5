// Stand-in for the game engine: UnityEngine.SystemInfo, facts about the device (settings here).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		static string s_DeviceModel = "Stand-in Player";
		static string s_DeviceUniqueIdentifier;

		public static string deviceModel { get { return s_DeviceModel; } set { s_DeviceModel = value; } }

		/// <summary>40 hex digits, the same on every run on one machine (SHA-1 of the machine name) unless the host sets it.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_DeviceUniqueIdentifier == null)
					s_DeviceUniqueIdentifier = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
				return s_DeviceUniqueIdentifier;
			}
			set { s_DeviceUniqueIdentifier = value; }
		}
	}
}
