// Stand-in for NGUI: Localization, as the game's scripts use it. It holds the known languages and the current one.
using System;
using UnityEngine;

public static class Localization
{
	/// <summary>The languages there are texts for, given by whoever loads the language table.</summary>
	public static string[] knownLanguages;
	static string mLanguage;

	/// <summary>The current language: one of knownLanguages (the first until one is chosen).</summary>
	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage) && knownLanguages != null && knownLanguages.Length > 0) return knownLanguages[0];
			return mLanguage;
		}
		set
		{
			if (knownLanguages == null || Array.IndexOf(knownLanguages, value) < 0)
			{
				Debug.LogWarning("Localization: unknown language " + value);
				return;
			}
			mLanguage = value;
		}
	}
}
