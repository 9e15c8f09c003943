// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using System.Windows.Forms;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public static class VSDMessaging
    {
        public static Func<string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, DialogResult> Display =
            (iText, iButtons, iIcon, iDefault) => MessageBox.Show(iText, "AlsaVel", iButtons, iIcon, iDefault);

        public static void ShowMessage(string iMessage)
        {
            Display(iMessage, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }

        public static void ShowErrorMessage(string iMessage)
        {
            Display(iMessage, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        public static void ShowNLSMessage(string iCatalog, string iKey)
        {
            ShowMessage(VSDGlobalResourceHandler.GetMessage(iCatalog, iKey));
        }

        public static void ShowNLSErrorMessage(string iCatalog, string iKey)
        {
            ShowErrorMessage(VSDGlobalResourceHandler.GetMessage(iCatalog, iKey));
        }

        public static DialogResult ShowNLSYesNoCancelMessage(string iCatalog, string iKey, DialogResult iDefault)
        {
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1;
            if (iDefault == DialogResult.No)
                defaultButton = MessageBoxDefaultButton.Button2;
            else if (iDefault == DialogResult.Cancel)
                defaultButton = MessageBoxDefaultButton.Button3;
            return Display(VSDGlobalResourceHandler.GetMessage(iCatalog, iKey), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, defaultButton);
        }
    }
}
