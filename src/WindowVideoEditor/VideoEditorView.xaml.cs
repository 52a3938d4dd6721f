/*
 * Code-behind for the dialog that creates or edits video entries. It ties the window to its view
 * model and reshapes the keyword box for the current mode once the window handle exists. The view
 * model can close the dialog through its Closed event. A close started by the user goes through
 * CancelChanges, which can veto it.
 */
using gartavo.core;
using BRIREZO_ns.CommonAppCode.DataContracts;

using System;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;


namespace gartavo.ui.WindowVideoEditor
{
	public partial class VideoEditorView
	{
		private readonly VideoEditorViewModel _viewModel;

		private bool _isWindowRendered;

		/// <summary>
		/// Конструктор
		/// </summary>
		public VideoEditorView(VideoEditorViewModel viewModel)
		{
			viewModel.WindowInstance = this;
			_viewModel = viewModel;

			InitializeComponent();
			// The colour list is loaded here because FriendlyColor is bound to SelectedIndex, an
			// index into this list.
			cmbFriendlyColor.ItemsSource = CommonLogic.FillFriendlyColors();

			_viewModel.Closed += ViewModelOnClosed;
			DataContext = viewModel;

			OtherProjectsHelper.AttachUserActivityEvents(this);
		}

		private void ViewModelOnClosed()
		{
			if (IsLoaded)
			{
				// Setting DialogResult closes a window shown with ShowDialog; the IsLoaded check
				// skips this when the window has not been loaded.
				DialogResult = true;
			}
		}

		protected override void OnSourceInitialized(EventArgs e)
		{
			IconHelper.RemoveIcon(this);

			// Keywords can be typed only when creating; in both edit modes the box is read-only
			// and skipped by Tab.
			if (_viewModel.CurrentMode != ViewModelBase<VideoModel>.Mode.Create)
			{
				txtKeyword.IsReadOnly = true;
				txtKeyword.IsTabStop = false;
			}
			// EditMultiple and Create share the multi-line, resizable layout with up to 1500
			// characters, and only Create shows the one-keyword-per-line hint. EditSingle keeps a
			// one-line box of 150 characters, sized like the hourly-limit field.
			if (_viewModel.CurrentMode == ViewModelBase<VideoModel>.Mode.EditMultiple)
			{
				txtKeyword.MaxLength = 1500;
				txtKeyword.TextWrapping = TextWrapping.Wrap;
				txtKeyword.AcceptsReturn = true;
				txtKeyword.MinHeight = 91;
				txtKeyword.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
				ResizeMode = ResizeMode.CanResizeWithGrip;
				grdControls.Margin = new Thickness { Left = 7, Top = 0, Right = 7, Bottom = 5 };
				txbKeywordCaption.Text = "Ключевые слова:";
				txbKeywordMultilineAnnotation.Visibility = Visibility.Collapsed;
			}
			else if (_viewModel.CurrentMode == ViewModelBase<VideoModel>.Mode.EditSingle)
			{
				txtKeyword.Height = txtMaxViewsPerHour.Height;
				txtKeyword.MaxLength = 150;
				txtKeyword.VerticalContentAlignment = VerticalAlignment.Center;
				ResizeMode = ResizeMode.CanMinimize;
				txbKeywordCaption.Text = "Ключевое слово:";
				txbKeywordMultilineAnnotation.Visibility = Visibility.Collapsed;
			}
			else if (_viewModel.CurrentMode == ViewModelBase<VideoModel>.Mode.Create)
			{
				txtKeyword.MaxLength = 1500;
				txtKeyword.TextWrapping = TextWrapping.Wrap;
				txtKeyword.AcceptsReturn = true;
				txtKeyword.MinHeight = 91;
				txtKeyword.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
				ResizeMode = ResizeMode.CanResizeWithGrip;
				grdControls.Margin = new Thickness { Left = 7, Top = 0, Right = 7, Bottom = 5 };
				txbKeywordCaption.Text = "Ключевые слова:";
				txbKeywordMultilineAnnotation.Visibility = Visibility.Visible;
			}

			WindowPlacement.DisableMinimizeButton(this);
		}

		private void Window_ContentRendered(object sender, EventArgs e)
		{
			if (ResizeMode == ResizeMode.CanResize || ResizeMode == ResizeMode.CanResizeWithGrip)
			{
				// With SizeToContent the first rendered height fits all the controls, so making it
				// the minimum stops a resize from clipping them.
				MinHeight = ActualHeight;
			}

			_isWindowRendered = true;
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// A true result cancels the close and keeps the window open; otherwise the dialog
			// closes with DialogResult true.
			bool areChangesUnsaved = _viewModel.CancelChanges();

			if (areChangesUnsaved)
			{
				e.Cancel = true;
			}
			else
			{
				DialogResult = true;
			}
		}

		private void TxtKeyword_OnTextChanged(object sender, TextChangedEventArgs e)
		{
			// Text set by bindings before the first render is ignored, so only later edits mark
			// the entry as changed.
			if (_isWindowRendered)
			{
				_viewModel.HasChangesModeOn();
			}
		}
	}
}
