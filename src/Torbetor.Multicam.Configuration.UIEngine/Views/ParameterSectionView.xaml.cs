/*
 * Shows a titled section whose content is placed into GroupGrid, one row under the title.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torbetor.Multicam.Configuration.UIEngine.Views
{
	public partial class ParameterSectionView
	{
		public string Title {
			get { return TitleTextBlock.Text; }
			set { TitleTextBlock.Text = value; }
		}

		public UIElement Content {
			// Each assignment adds one more child at row 1, column 0, and earlier children stay.
			set {
				Grid.SetRow(value, 1);
				Grid.SetColumn(value, 0);
				GroupGrid.Children.Add(value);
			}
		}

		public ParameterSectionView()
		{
			InitializeComponent();
		}
	}
}
