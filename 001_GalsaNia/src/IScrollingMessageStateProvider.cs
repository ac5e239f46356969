/*
 * Gives a scrolling message's text, cell and world position, with an event that ends it.
 */
using System;
using GalsaNia.Core.Game;
using UnityEngine;

public interface IScrollingMessageStateProvider
{
	string Text { get; }

	Cell Cell { get; }
    
	Vector3 WorldPosition { get; }

	event EventHandler Kill;
}
