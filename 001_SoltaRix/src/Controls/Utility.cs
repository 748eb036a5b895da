/*
 * Extension methods that tag ink strokes with a Guid, stored as property data under a key created
 * once per process, so ids written in another run are not found under this run's key.
 */
using System;
using System.Windows.Ink;

namespace SoltaRix.Controls;
public static class Utility
{
	private static readonly Guid STROKEID = Guid.NewGuid();

	public static bool ContainsID(this Stroke stroke)
	{
		return stroke.ContainsPropertyData(STROKEID);
	}

	public static Guid GetStrokeID(this Stroke stroke)
	{
		if (ContainsID(stroke))
		{
			// The id is stored through ToByteArray, so the 16 bytes rebuild the same Guid;
			// GetStrokeID assigns an id on its first call for a stroke.
			return new Guid((byte[])stroke.GetPropertyData(STROKEID));
		}
		Guid guid = Guid.NewGuid();
		SetStrokeID(stroke, guid);
		return guid;
	}

	public static void SetStrokeID(this Stroke stroke)
	{
		Guid guid;
		do
		{
			guid = Guid.NewGuid();
		}
		while (DrawingAttributeIds.Color == guid || DrawingAttributeIds.DrawingFlags == guid || DrawingAttributeIds.IsHighlighter == guid || DrawingAttributeIds.StylusHeight == guid || DrawingAttributeIds.StylusTip == guid || DrawingAttributeIds.StylusTipTransform == guid || DrawingAttributeIds.StylusWidth == guid);
		SetStrokeID(stroke, Guid.NewGuid());
	}

	public static void SetStrokeID(this Stroke stroke, Guid id)
	{
		stroke.AddPropertyData(STROKEID, id.ToByteArray());
	}
}
