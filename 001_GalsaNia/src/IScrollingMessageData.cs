/*
 * Read-only settings for a scrolling message: colours, time, scroll distance, offset, icon and
 * state source.
 */
using UnityEngine;

public interface IScrollingMessageData
{
	Color StartColor { get; }

	Color EndColor { get; }

	float Time { get; }
	float ScrollDistance { get; }

	IScrollingMessageStateProvider State { get; }

	Vector2 FixOffset { get; }

	Sprite Icon { get; }
}
