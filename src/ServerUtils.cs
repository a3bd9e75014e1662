/*
 * Clamps crop into min..max; when min exceeds max, the result is max.
 */
using System;

public static class ServerUtils
{
	public static T MinMax<T>(T min, T max, T crop) where T : IComparable<T>
	{
		if(crop.CompareTo(min) < 0)
		{
			crop = min;
		}

		if(crop.CompareTo(max) > 0)
		{
			crop = max;
		}

		return crop;
	}
}
