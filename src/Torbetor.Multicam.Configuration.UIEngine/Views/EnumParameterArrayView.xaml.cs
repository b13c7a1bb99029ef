/*
 * Builds a panel that shows one EnumParameterView for each submodel in an EnumParameterArrayModel,
 * in the model's order.
 */
using System.Windows.Controls;

using Torbetor.Multicam.Configuration.UIEngine.Models;

namespace Torbetor.Multicam.Configuration.UIEngine.Views
{
	public partial class EnumParameterArrayView
	{
		private readonly EnumParameterArrayModel _model;

		public EnumParameterArrayView(EnumParameterArrayModel model)
		{
			_model = model;

			InitializeComponent();

			// This runs after InitializeComponent, which assigns ParametersPanel.
			foreach (EnumParameterModel submodel in model.ParameterModels)
			{
				ParametersPanel.Children.Add(new EnumParameterView(submodel));
			}
		}
	}
}
