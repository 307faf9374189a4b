/*
 * Removes only the first occurrence of a substring from a string, returning the input unchanged
 * when it is absent.
 */
using System;
using UnityEngine;

public static class StringExtensionMethods {
	public static string removeString (this string thisString, string willRemovedString) {
		int index = thisString.IndexOf(willRemovedString);
		string cleanPath = thisString;

		if (index >= 0) {
			cleanPath = thisString.Remove(index, willRemovedString.Length);
		}
		return cleanPath;
	}
}
