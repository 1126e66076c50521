/*
 * Identifies a device whose safe area can be simulated by matching the screen resolution exactly
 * against SimulatableDeviceList; any other resolution gives Other.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CalbeTia {
	public static class SafeAreaData {
		public enum DeviceId {
			Other,
			iPhoneX,
			SimulatingCanceled,
		}
		
		public class DeviceSpec {
			public DeviceSpec(Vector2Int res, Rect safe, Rect port) {
				resolution 	= res;
				safeArea 	= safe;
				viewPort 	= port;
			}
			
			public Vector2Int	resolution;				//!< Screenの解像度
			public Rect			safeArea;				//!< Screen.safeAreaの値
			/// <summary>
			/// viewPort is in normalised 0 to 1 camera coordinates, while safeArea is in pixels.
			/// </summary>
			public Rect			viewPort;				//!< CameraのviewPotの値
		}

		public static readonly Dictionary<DeviceId, DeviceSpec> SimulatableDeviceList = new Dictionary<DeviceId, DeviceSpec> {
			{
				DeviceId.iPhoneX,
				new DeviceSpec(
					new Vector2Int(2436, 1125),
					new Rect(132, 63, 2172, 1062),
					new Rect(0.112f, 0.056f, 0.776f, 1f)
				)
			}
		};

		public static DeviceId GetDeviceId() {
			return GetDeviceId(new Vector2Int(Screen.width, Screen.height));
		}

		public static DeviceId GetDeviceId(Vector2Int resolution) {
			foreach (var spec in SimulatableDeviceList) {
				// Resolutions compare as width and height, so the iPhoneX entry matches 2436 ×
				// 1125 only, not 1125 × 2436.
				if (resolution == spec.Value.resolution) {
					return spec.Key;
				}
			}
			
			return DeviceId.Other;
		}
	}
}
