/*
 * States of a media player; Playing is 0, so a default value reads as playing.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum MediaPlayerState
{
	Playing,
	Paused,
	Stopped,
	Closed
}
