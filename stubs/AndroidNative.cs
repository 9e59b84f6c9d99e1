// Stand-in for the native-dialog plug-in: a dialog prints what it shows and stays open until the
// host answers it. There is no native window and no store.
using System;

public enum AndroidDialogResult { YES, NO, RATED, REMIND, DECLINED }
public enum IOSDialogResult { YES, NO }

public class AndroidDialog {
	// The dialog that awaits an answer, if any.
	public static AndroidDialog open;
	public event Action<AndroidDialogResult> OnComplete;
	protected string url;

	public static AndroidDialog Create(string title, string message) {
		return Show(new AndroidDialog(), title, message + " [YES/NO]");
	}
	protected static T Show<T>(T dialog, string title, string message) where T : AndroidDialog {
		Console.WriteLine("Dialog \"" + title + "\": " + message);
		open = dialog;
		return dialog;
	}
	public void Answer(AndroidDialogResult result) {
		open = null;
		if (result == AndroidDialogResult.RATED) Console.WriteLine("Would open " + url);
		if (OnComplete != null) OnComplete(result);
	}
}

public class AndroidRateUsPopUp : AndroidDialog {
	public static AndroidRateUsPopUp Create(string title, string message, string url, string rate, string later, string never) {
		return Show(new AndroidRateUsPopUp { url = url }, title, message + " [RATED: " + rate + " / REMIND: " + later + " / DECLINED: " + never + "]");
	}
}
