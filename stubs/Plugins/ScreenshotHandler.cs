// Stand-in for the screenshot plug-in: the event it raises when a picture is saved to the photo library.
using System;

public static class ScreenshotHandler
{
	public static event Action ScreenshotFinishedSaving;
}
