/*
 * Shows a LabelModel by making it the view's DataContext, so the XAML bindings read from it.
 */
using System.Windows.Controls;

using Torbetor.Multicam.Configuration.UIEngine.Models;

namespace Torbetor.Multicam.Configuration.UIEngine.Views
{
	public partial class LabelView
	{
		public LabelView(LabelModel model)
		{
			DataContext = model;

			InitializeComponent();
		}
	}
}
