/*
 * Shared types for video playback. They cover alpha and stereo packing, the Android playback API,
 * error codes, stream formats, the player lifecycle, texture and subtitle access, orientation,
 * time ranges, projection mapping and WebGL helper libraries. Player implementations build on
 * these types.
 */
using UnityEngine;

namespace RenderHeads
{
	namespace Media
	{
		namespace AVProVideo
		{
			public enum AlphaPacking
			{
				None,
				TopBottom,
				LeftRight
			}

			public static class Android
			{
				/// <summary>
				/// Numbered from 1, so a default value of 0 matches no named API.
				/// </summary>
				public enum VideoApi
				{
					MediaPlayer = 1,
					ExoPlayer = 2
				}
			}

			public enum ErrorCode
			{
				/// <summary>
				/// None is 0, so a default ErrorCode field reads as no error.
				/// </summary>
				None = 0,
				LoadFailed = 100,
				DecodeFailed = 200
			}

			public enum FileFormat
			{
				Unknown,
				HLS,
				DASH,
				SmoothStreaming
			}

			public interface IMediaPlayer
			{
				void OnEnable();
				void Update();
				void Render();
			}

			public interface IMediaProducer
			{
				int GetTextureCount();
				/// <summary>
				/// With no argument, index 0 returns the first texture.
				/// </summary>
				Texture GetTexture(int index = 0);
				int GetTextureFrameCount();
				bool SupportsTextureFrameCount();
				long GetTextureTimeStamp();
				bool RequiresVerticalFlip();
			}

			public interface IMediaSubtitles
			{
				bool LoadSubtitlesSRT(string data);
				int GetSubtitleIndex();
				string GetSubtitleText();
			}

			public enum Orientation
			{
				Landscape,
				LandscapeFlipped,
				Portrait,
				PortraitFlipped
			}

			public enum StereoEye
			{
				Both,
				Left,
				Right
			}

			public enum StereoPacking
			{
				None,
				TopBottom,
				LeftRight,
				CustomUV
			}

			/// <summary>
			/// A span that ends at startTime plus duration; for example, start 2 and duration 3 end
			/// at 5.
			/// </summary>
			public struct TimeRange
			{
				public float startTime;
				public float duration;
			}

			public enum VideoMapping
			{
				Unknown,
				Normal,
				EquiRectangular360,
				EquiRectangular180,
				CubeMap3x2
			}

			public static class WebGL
			{
				public enum ExternalLibrary
				{
					None,
					DashJs,
					HlsJs,
					Custom
				}
			}
		}
	}
}
