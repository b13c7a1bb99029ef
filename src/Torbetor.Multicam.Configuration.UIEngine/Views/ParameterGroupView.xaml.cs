/*
 * Shows a titled group whose content is placed into GroupGrid below the title.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torbetor.Multicam.Configuration.UIEngine.Views
{
	public partial class ParameterGroupView
	{
		public string Title
		{
			get { return TitleTextBlock.Text; }
			set { TitleTextBlock.Text = value; }
		}

		public UIElement Content
		{
			// Each assignment adds one more child at row 2, column 0, and earlier children stay.
			set
			{
				Grid.SetRow(value, 2);
				Grid.SetColumn(value, 0);
				GroupGrid.Children.Add(value);
			}
		}

		public ParameterGroupView()
		{
			InitializeComponent();
		}
	}
}
