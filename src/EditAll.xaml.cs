/*
 * Lets the user replace a block of numeric data by editing it as text. The caller must set msbDoc
 * and the public fields before showing the dialog, and Window_Loaded copies them into the
 * controls. On OK the trimmed text is checked through msbDoc and the user confirms the overwrite.
 * The text is then written back to m_strData and the dialog closes with DialogResult true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
	/// <summary>
	/// Interaction logic for EditAll.xaml
	/// </summary>
	public partial class EditAll : Window
	{
		public string m_strData = "";
		public string m_strGroupBoxHeader = "";
		public int m_intNumberOfCols = 1;
		public int m_intNumberOfRows = 4;
		public string m_strNumberInfo = "";
		public string m_strTitle = "Edit All";

		public DormeRexDoc msbDoc;
		public DormeRexMainWindow dormerex;

		public EditAll()
		{
			InitializeComponent();
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			string strTextBox = "";
			strTextBox = txtData.Text.Trim();
			// Blank input keeps the dialog open and leaves m_strData unchanged.
			if (strTextBox.Length <= 0)
				return;

			int intCount = 0;
			double[] pData = new double[1];
			// The text is parsed using m_intNumberOfCols columns, and if parsing fails the dialog
			// stays open.
			if (!msbDoc.ConvertStringToNumbers(strTextBox, m_intNumberOfCols, ref intCount, ref pData))
				return;

			if (MessageBox.Show("Existing data will be overwritten!\n\nDo you want to continue?", "DormeRex",
				MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
				return;

			m_strData = strTextBox;

			DialogResult = true;
			Close();
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// When the model is locked, OK is disabled, so the dialog can only view the data.
			btnOK.IsEnabled = !msbDoc.m_blModelLocked;

			Title = m_strTitle;
			txtData.Text = m_strData;
			txtNumberInfo.Text = m_strNumberInfo;
			grpEditAll.Header = m_strGroupBoxHeader;
		}
	}
}
