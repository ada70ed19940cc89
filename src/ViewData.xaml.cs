/*
 * Window that shows a caller-set string: m_strData must be assigned before loading, when it is
 * copied into the text box.
 */
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
	/// <summary>
	/// Interaction logic for ViewData.xaml
	/// </summary>

	public partial class ViewData : Window
	{
		public string m_strData = "";
		public ViewData()
		{
			InitializeComponent();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			txtData.Text = m_strData;
		}
	}
}
