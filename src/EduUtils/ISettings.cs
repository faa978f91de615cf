/*
 * Settings contract for volumes, display, quality, ownership and update flags. SettingsChanged
 * reports which SettingsType changed, so listeners can react to that one setting only.
 */
using UnityEngine;
using EduUtils.Data;

namespace EduUtils
{
	namespace Data
	{
		public interface ISettings
		{
			event SettingsTypeDelegate SettingsChanged;
			float backgroundVolume{get;set;}
			float sfxVolume{get;set;}
			float voiceVolume{get;set;}
			bool OwnsFullVersion{ get; set; }
			bool playedIntro{ get; set; }
			bool GGSAutoLogin{get;set;}
			bool isFullScreen{ get; set; }
			Resolution resolution{get;set;}
			int QualityLevel{ get; set; }
			string QualityLevelName { get; }
			bool OfflineVideoStorage{ get; set; }
			bool promptForUpdate{get;set;}
			bool UsedKeyToActivate{get;set;}
			float MovieVolume{ get; set; }
			Resolution getActualCurrentResolution ();
		}
	}
}
