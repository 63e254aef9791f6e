using System;
using Android.App;
using Android.OS;
using Utils;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace Frontend.Messages
{
	/// <summary>
	/// Диалог сообщения на AlertDialog: заголовок, текст и кнопки задаёт наследник через builder,
	/// обработчики кнопок вешаются после показа (Dialog_ShowEvent), чтобы диалог не закрывался сам.
	/// </summary>
	public abstract class BaseDialogFragment : SafeDialogFragment
	{
		/// <summary>
		/// Called from OnCreateDialog before the dialog is created, so everything set on the
		/// builder here ends up in the dialog.
		/// </summary>
		public abstract void PopulateDialogContent(AlertDialog.Builder builder);

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			// Back press and outside touches do not close the dialog; only the button handlers
			// can.
			Cancelable = false;
			var builder = new AlertDialog.Builder(Activity);
			PopulateDialogContent(builder);
			var dialog = builder.Create();
			// Buttons exist only once the dialog is shown, so handlers are attached in ShowEvent
			// and not here.
			dialog.ShowEvent += Dialog_ShowEvent;
			return dialog;
		}

		protected virtual void Dialog_ShowEvent(object sender, EventArgs e)
		{
		}
	}
}
