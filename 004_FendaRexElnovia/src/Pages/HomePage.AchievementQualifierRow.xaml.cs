/*
 * Builds a list row in code that shows five bound values side by side in equal columns.
 * LoadDataTemplate lays out the grid and wraps it in a ViewCell, and CreateValueLabel places and
 * binds each label.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
	public partial class HomePage : ContentPage, INotifyPropertyChanged
	{
		private sealed partial class TemplateLoaders
		{
			internal sealed partial class QualifierRowTemplate
			{
				internal object LoadDataTemplate()
				{
					var grid = new Grid
					{
						Padding = new Thickness(10d)
					};
					// The row is shown only while the bound object's IsMinimumQualifierEnabled is
					// true.
					grid.SetBinding(VisualElement.IsVisibleProperty, "IsMinimumQualifierEnabled");

					// A default ColumnDefinition is one star wide, so the five columns split the
					// width equally.
					grid.ColumnDefinitions.Add(new ColumnDefinition());
					grid.ColumnDefinitions.Add(new ColumnDefinition());
					grid.ColumnDefinitions.Add(new ColumnDefinition());
					grid.ColumnDefinitions.Add(new ColumnDefinition());
					grid.ColumnDefinitions.Add(new ColumnDefinition());

					grid.Children.Add(CreateValueLabel(0, "UserName"));
					grid.Children.Add(CreateValueLabel(1, "DisplayTarget"));
					grid.Children.Add(CreateValueLabel(2, "DisplayAchived"));
					grid.Children.Add(CreateValueLabel(3, "DisplayMQTarget"));
					grid.Children.Add(CreateValueLabel(4, "DisplayMQAchieved"));

					var cell = new ViewCell();
					cell.View = grid;
					return cell;
				}

				private static Label CreateValueLabel(int column, string path)
				{
					var label = new Label
					{
						HorizontalOptions = LayoutOptions.Center,
						FontSize = 12d,
						VerticalOptions = LayoutOptions.Center
					};
					Grid.SetRow(label, 0);
					Grid.SetColumn(label, column);
					// Paths resolve against the cell's BindingContext exactly as written.
					label.SetBinding(Label.TextProperty, path);
					return label;
				}
			}
		}
	}
}
