// Stand-in for the device's native pop-up plugin (TheNextFlow.UnityPlugins.MobileNativePopups), written
// from NativePopUpHandler's calls. The open dialog is recorded; nothing is pressed by itself: the caller
// or a test chooses a button (Press), which hands it to the callback the code passed.
using System;

namespace TheNextFlow.UnityPlugins
{
    public static class MobileNativePopups
    {
        /// <summary>One open alert dialog: its texts and the callbacks of its two buttons.</summary>
        public sealed class AlertDialog
        {
            public string Title;
            public string Message;
            public string OkButton;
            public string CancelButton;
            public Action OnOk;
            public Action OnCancel;
        }

        /// <summary>The dialog on screen, or null. A new dialog replaces the one before it.</summary>
        public static AlertDialog OpenDialog { get; private set; }

        public static void OpenAlertDialog(string title, string message, string ok, string cancel, Action okAction, Action cancelAction)
        {
            OpenDialog = new AlertDialog { Title = title, Message = message, OkButton = ok, CancelButton = cancel, OnOk = okAction, OnCancel = cancelAction };
        }

        /// <summary>Presses a button of the open dialog (0 = ok, 1 = cancel); the dialog closes, then its
        /// callback runs. Returns false when no dialog is open.</summary>
        public static bool Press(int buttonIndex)
        {
            AlertDialog dialog = OpenDialog;
            if (dialog == null)
            {
                return false;
            }
            OpenDialog = null;
            Action action = buttonIndex == 0 ? dialog.OnOk : dialog.OnCancel;
            action?.Invoke();
            return true;
        }
    }
}
