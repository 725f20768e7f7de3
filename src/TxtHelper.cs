/*
 * Writes a version string to Version.txt inside a folder and reads one back as a number, using the
 * same dotted-to-integer rule as MyUtility.stringToVersion.
 */
using UnityEngine;
using System.IO;

public class TxtHelper {

	public static void WriteVersionTxt(string path, string version)
	{
		string current = path + "/Version.txt";

		using (StreamWriter sw = new StreamWriter(current))
		{
			sw.WriteLine(version);
		}
	}

	public static float ReadVersionTxt(string path)
	{
		// Takes the file path itself, not the folder that WriteVersionTxt takes; an empty file
		// gives 300.
		using (StreamReader sr = new StreamReader(path))
		{
			string line = sr.ReadLine();
			if(line != null)
				return stringToVersion(line.Trim());
			return 300;
		}
	}

	public static float stringToVersion(string v)
	{
		int result = 0;
		if (v != null && v.Length > 0)
		{
			string[] ns = v.Split('.');
			for (int i = 0, ii = ns.Length; i < ii; ++i)
			{
				int n = int.Parse(ns[i]);
				result += (n * (int)Mathf.Pow(10, (ii - 1 - i)));
			}
		}
		return result;
	}
}
