// Plain stand-in for the native pop-up plugin: the dialog is printed and waits for the player's answer,
// which the host gives with "dialog yes" or "dialog no".
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MNDialogResult { YES, NO }

public class MobileNativeDialog
{
	static readonly List<MobileNativeDialog> s_open = new List<MobileNativeDialog>();

	public Action<MNDialogResult> OnComplete = delegate { };

	public MobileNativeDialog(string p_title, string p_message, string p_yes, string p_no)
	{
		s_open.Add(this);
		Engine.Log("dialog: " + p_title + " / " + p_message + " [" + p_yes + "|" + p_no + "]");
	}

	public static int OpenCount { get { return s_open.Count; } }

	/// <summary>The player answers the oldest open dialog; false when none is open.</summary>
	public static bool Answer(MNDialogResult p_result)
	{
		if (s_open.Count == 0) return false;
		MobileNativeDialog dialog = s_open[0];
		s_open.RemoveAt(0);
		dialog.OnComplete(p_result);
		return true;
	}

	public static void CloseAll() { s_open.Clear(); }
}
