using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace caltevia.Common.WPF.MVVM.BusySpinner
{
	/// <summary>
	/// Simple window designed to be displayed as a busy spinner by <see cref="SpinnerController{TView,TViewModel}" />.
	/// </summary>
	public class SpinnerWindow : Window, ISpinnerWindow
	{
		/// <inheritdoc />
		void ISpinnerWindow.BeginClose()
		{
			// An "Exit" storyboard resource, if present, plays before the window closes; otherwise
			// it closes at once.
			if(TryFindResource("Exit") is Storyboard exitStoryboard)
			{
				exitStoryboard.Completed += exitStoryboard_Completed;
				exitStoryboard.Begin();
			}
			else
			{
				exitStoryboard_Completed(this, EventArgs.Empty);
			}
		}

		void exitStoryboard_Completed(object sender, EventArgs e)
		{
			try
			{
				// Closing may throw if the window is already closing; such errors are swallowed.
				Close();
			}
			catch
			{ }
		}
	}
}
