/*
 * Reports the device, build and network facts the shared code reads from the platform layer, plus
 * the pixel sizes at which each kind of image should be requested. Apart from ImeiList, which also
 * has a setter, the properties are read-only. GetQEmuFiles, GetQEmuProps and GetEmulatorPackages
 * return raw lists and give no verdict, so any check on them happens in the caller.
 * SetNetworkChangesHandler registers a handler instead of returning a value.
 */
using System;
using System.Collections.Generic;
using BackendLibrary.UtilsFolder;

namespace BackendLibrary.PlatformConfiguration
{
	public interface IPlatformConfiguration
	{
		string DeviceId { get; }
		List<string> ImeiList { get; set; }
		string DeviceIdAndroid { get; }
		string AndroidFingerprint { get; }
		string AndroidManufacturer { get; }
		string AndroidOperator { get; }
		bool IsAndroidDeviceRooted { get; }
		string AndroidMacAddress { get; }
		string AndroidSimId { get; }
		bool IsAndroidInstalledOnSdCard { get; }
		string AndroidAdvertisingId { get; }

		string AndroidBuildSerial { get; }
		string AndroidBuildDevice { get; }
		string AndroidBuildHardware { get; }
		string AndroidBuildTags { get; }
		string AndroidBuildBoard { get; }
		bool AdTrackingEnabled { get; }

		/// <summary>
		/// Each entry is a pair of strings.
		/// </summary>
		IList<Tuple<string, string>> GetQEmuFiles();
		IList<Tuple<string, string>> GetQEmuProps();
		IList<string> GetEmulatorPackages();

		string AndroidOpenGlRender { get; }

		string OSName { get; }
		string OSVersion { get; }
		int PlatformNumber { get; }

		string ApplicationVersion { get; }
		int BuildVersion { get; }
		int PartnerId { get; }
		bool IsDebugConfiguration { get; }
		int DefaultLanguageId { get; }
		bool IsAmPm { get; }

		bool IsConnectedViaProxy();
		bool IsCellularDataEnabled();
		bool IsWiFiEnabled();
		bool IsConnectedViaWiFi();

		void SetNetworkChangesHandler();

		int GetScreenWidthPx();
		int GetScreenHeightPx();
		int GetScreenDepthPx();

		ImageSize GetPreviewIconSize();
		ImageSize GetSpecialCardImageSize();
		ImageSize GetCardImageSize();
		ImageSize GetParentSectionHeaderImageSize();
		ImageSize GetChildSectionHeaderImageSize();
		ImageSize GetMenuCategoryImageSize();
		ImageSize GetMenuItemPreviewImage();
		ImageSize GetMenuItemBigImageSize();
	}
}
