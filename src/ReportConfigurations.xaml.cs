/*
 * Dialog that edits report plot settings stored on a DormeRexDoc. Window_Loaded copies the
 * document's axis sizes into a bound ReportConfigurationsData and fills the font-size list. OK
 * writes the values back to the document only after both checks pass, then closes. Cancel closes
 * without writing. msbDoc must be set before the window loads, because loading and OK both read
 * it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
	/// <summary>
	/// Interaction logic for ReportConfigurations.xaml
	/// </summary>
	public partial class ReportConfigurations : Window
	{
		public DormeRexDoc msbDoc;

		public ReportConfigurationsData reportConfigurationsData;

		public ReportConfigurations()
		{
			InitializeComponent();

			reportConfigurationsData = new ReportConfigurationsData();
			/* set default */
			reportConfigurationsData.XAxisSize = "1";
			reportConfigurationsData.YAxisSize = "1";

			this.DataContext = reportConfigurationsData;
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			// Valid only checks that both bound strings are non-null, so CheckValid also parses
			// the text boxes. An empty or non-numeric entry keeps the dialog open.
			if (!reportConfigurationsData.Valid || !CheckValid())
			{
				MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			UItoData();

			this.Close();
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private bool CheckValid()
		{
			try
			{
				Convert.ToDouble(txtXAxisSize.Text);
			}
			catch (Exception)
			{
				return (false);
			}

			try
			{
				Convert.ToDouble(txtYAxisSize.Text);
			}
			catch (Exception)
			{
				return (false);
			}

			return (true);
		}

		private void UItoData()
		{
			msbDoc.m_dbReportXAxisSize = Convert.ToDouble(txtXAxisSize.Text);
			msbDoc.m_dbReportYAxisSize = Convert.ToDouble(txtYAxisSize.Text);
			// The selected item is one of the strings added in Window_Loaded, so this stores text
			// such as "12".
			msbDoc.m_strReportPlotFontSize = cboPlotFontSize.SelectedItem.ToString();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			reportConfigurationsData.XAxisSize = msbDoc.m_dbReportXAxisSize.ToString();
			reportConfigurationsData.YAxisSize = msbDoc.m_dbReportYAxisSize.ToString();

			cboPlotFontSize.Items.Clear();
			// Adds fifteen sizes from introw * 2 + 8: introw 0 gives 8 and introw 14 gives 36,
			// stepping by 2.
			for (int introw = 0; introw < 15; introw ++)
			{
				cboPlotFontSize.Items.Add(string.Format("{0:d}", introw * 2 + 8));
			}
			// Selection matches by string, so a stored size outside 8 to 36 leaves nothing
			// selected.
			cboPlotFontSize.SelectedItem = msbDoc.m_strReportPlotFontSize;
		}

		private void cboPlotFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

		}
	}

	public class ReportConfigurationsData : System.ComponentModel.INotifyPropertyChanged
	{
		private string m_strXAxisSize;
		private string m_strYAxisSize;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public string XAxisSize
		{
			get { return m_strXAxisSize; }
			set { m_strXAxisSize = value; OnPropertyChanged("XAxisSize"); }
		}

		public string YAxisSize
		{
			get { return m_strYAxisSize; }
			set { m_strYAxisSize = value; OnPropertyChanged("YAxisSize"); }
		}

		public bool Valid
		{
			get { return ((m_strXAxisSize != null) && (m_strYAxisSize != null)); }
		}

		private void OnPropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
