/*
 * Lets the user view and edit one length per bridge span in a grid, either cell by cell or as a
 * block of text through the EditAll dialog. The owner must set msbDoc, bridgeSpans and
 * bridgeSpanData before the window loads, because loading fills the grid from
 * bridgeSpans.m_dbMultiSpanLengths and reads the unit setting from msbDoc. Rows hold text. Values
 * are parsed back to doubles only when OK passes validation; they are then written into
 * bridgeSpans and Apply is enabled on bridgeSpanData.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;

namespace DormeRex
{
	/// <summary>
	/// Interaction logic for SpanLengths.xaml
	/// </summary>
	public partial class SpanLengths : Window
	{
		public BridgeSpanData bridgeSpanData;
		public BridgeSpans bridgeSpans;
		int m_intNumberOfSpans; // Span Count
		public DormeRexDoc msbDoc; // The top level class

		public SpanLengths()
		{
			InitializeComponent();
			spanLengthsData = new System.Collections.ObjectModel.ObservableCollection<SpanLengthsData>();
			// Bindings resolve against this window's own properties, so the collection is created
			// first for the grid to pick it up.
			this.DataContext = this;
		}
		public ObservableCollection<SpanLengthsData> spanLengthsData { get; set; }

		void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// A locked model can still be viewed here, but the OK button that writes values back
			// is disabled.
			btnOK.IsEnabled = !msbDoc.m_blModelLocked;

			int i;
			for (i = 0; i < bridgeSpans.m_intNumberOfSpans; i++)
			{
				spanLengthsData.Add(new SpanLengthsData()
				{
					SpanNo = String.Format("Span {0:d}", i + 1),
					SpanLength = String.Format("{0:g}", bridgeSpans.m_dbMultiSpanLengths[i])
				});
			}
			string strHeader = "";

			// Unit 0 labels the column in metres and 1 in feet; any other value leaves the header
			// with no unit.
			if (msbDoc.m_intUnit == 0) strHeader = "[m]"; // sMKS
			else if (msbDoc.m_intUnit == 1) strHeader = "[ft]"; // Ft - Lb

			dgSpanLengths.Columns[1].Header = "Span Length " + strHeader;
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			if (!CheckValid())
			{
				MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			// Relies on the grid holding exactly one row per span, which both Window_Loaded and
			// btnEditAll_Click keep.
			for (int i = 0; i < bridgeSpans.m_intNumberOfSpans; i++)
			{
				bridgeSpans.m_dbMultiSpanLengths[i] = Convert.ToDouble(spanLengthsData[i].SpanLength);
			}
			bridgeSpanData.EnableApply = true;
			Close();
		}

		bool CheckValid()
		{
			for (int i = 0; i < spanLengthsData.Count; i++)
			{
				// A single unparsable row is enough to reject the whole set.
				if (spanLengthsData[i].Valid == false) return false;
			}

			return true;
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void btnEditAll_Click(object sender, RoutedEventArgs e)
		{
			if (!CheckValid())
			{
				MessageBox.Show("Invalid input! Please correct your input first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			int intNumberOfRows = spanLengthsData.Count;
			EditAll editallDlg = new EditAll();
			editallDlg.msbDoc = msbDoc;
			editallDlg.Owner = this;

			int i;
			string strLine = "";
			string strAll = "";
			int intNumberOfCols = 1;

			// Builds one value per line joined by CRLF, with no trailing line break; three spans
			// of 10, 12.5 and 10 give "10\r\n12.5\r\n10".
			for (i = 0; i < intNumberOfRows; i++)
			{
				strLine = "";
				strLine += spanLengthsData[i].SpanLength;

				strAll += strLine;

				if (i < intNumberOfRows - 1)
				{
					strAll += "\r\n";
				}
			}

			editallDlg.m_strTitle = "Edit";
			editallDlg.m_strGroupBoxHeader = "Span Length Data";
			editallDlg.m_strNumberInfo = "Please enter 1 number (Span Length) for each line below:";
			editallDlg.m_strData = strAll;
			editallDlg.m_intNumberOfCols = intNumberOfCols;
			editallDlg.Owner = this;

			bool result = (bool)editallDlg.ShowDialog();
			int intNumberOfRowsModified = 0;
			double[] dbValues = new double[1];
			if (result)
			{
				strAll = editallDlg.m_strData;
				// When conversion fails, the grid is left as it was.
				if (!msbDoc.ConvertStringToNumbers(strAll, intNumberOfCols, ref intNumberOfRowsModified, ref dbValues)) return;

				spanLengthsData.Clear();

				// The row count stays fixed at the span count: lines beyond it are dropped and
				// missing lines become 0, so entering two lines for four spans sets Spans 3 and 4
				// to 0.
				for (i = 0; i < bridgeSpans.m_intNumberOfSpans; i++)
				{
					if (i < intNumberOfRowsModified)
					{
						spanLengthsData.Add(new SpanLengthsData()
						{
							SpanNo = String.Format("Span {0:d}", i + 1),
							SpanLength = String.Format("{0:g}", dbValues[i * intNumberOfCols])
						});

					}
					else
					{
						spanLengthsData.Add(new SpanLengthsData()
						{
							SpanNo = String.Format("Span {0:d}", i + 1),
							SpanLength = String.Format("{0:g}", 0)
						});
					}
				}
			}
		}
	}

	public class SpanLengthsData : System.ComponentModel.INotifyPropertyChanged
	{
		private string m_strSpanNo;
		private string m_strSpanLength;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public string SpanNo
		{
			get { return m_strSpanNo; }
			set { m_strSpanNo = value; OnPropertyChanged("SpanNo"); }
		}

		public string SpanLength
		{
			get { return m_strSpanLength; }
			set { m_strSpanLength = value; OnPropertyChanged("SpanLength"); }
		}

		public bool Valid
		{
			get { double dbValue; return (m_strSpanLength != null && double.TryParse(m_strSpanLength, out dbValue)); }
		}

		private void OnPropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
