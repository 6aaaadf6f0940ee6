// Stand-in for the Utilities platform plug-in (the +1 button, the share sheet, the store's rating page
// and the session log), which is not rebuilt: each call prints what was asked.
using UnityEngine;

public static class Utilities
{
	public static void EnablePlusOneButton(bool enable, int arg1, int arg2, int arg3, int arg4)
	{
		Debug.Log("Utilities: +1 button " + (enable ? "shown" : "hidden") + " (" + arg1 + ", " + arg2 + ", " + arg3 + ", " + arg4 + ")");
	}

	public static void Share(string text)
	{
		Debug.Log("Utilities: share \"" + text + "\"");
	}

	public static void GotoRating()
	{
		Debug.Log("Utilities: rating page opened");
	}

	public static void EndSessionLog()
	{
		Debug.Log("Utilities: session end logged");
	}
}
