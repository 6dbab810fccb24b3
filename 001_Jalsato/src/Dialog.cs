using System;
using System.Collections;

namespace Jalsato
{
	/// <summary>
	/// A platform dialog: parameters are set, then it is shown; the native side tells when it opens
	/// and when it closes.
	/// </summary>
	public abstract class Dialog
	{
		/// <summary>
		/// Dialog parameters.
		/// </summary>
		public abstract Hashtable parameters { set; }

		/// <summary>
		/// Show dialog.
		/// </summary>
		/// <param name='onOpened'>
		/// On dialog is opened.
		/// </param>
		/// <param name='onClosed'>
		/// On dialog is closed.
		/// </param>
		public abstract void Show(Action<string> onOpened, Action<string> onClosed);
	}
}
