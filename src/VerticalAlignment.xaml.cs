/*
 * Edits the vertical alignment of a multi-span bridge: a beginning slope plus an ordered list of
 * vertical curves, each with a begin length, curve length and end slope. On load the window copies
 * the curve arrays from bridgeSpans into its own arrays sized to m_intDormeRexModelSize, and shows
 * the first m_intMultiSpanNumberofVerticalCurves of them as text rows in verticalAlignmentData.
 * Rows can be deleted, inserted before a selected curve, or replaced as a block through EditAll;
 * each of these actions first requires every row to parse. OK checks parsing, the model-size limit
 * and overlap between consecutive curves. Only then does it write the count, slope and curves back
 * into bridgeSpans and enable Apply on bridgeSpanData.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace DormeRex
{
	/// <summary>
	/// Interaction logic for VerticalAlignment.xaml
	/// </summary>
	public partial class VerticalAlignment : Window
	{
		int m_intDormeRexModelSize;
		public int m_intMultiSpanNumberofVerticalCurves;

		public double m_dbMultiSpanBeginningSlope;
		/// <summary>
		/// Scratch copies of the bridgeSpans arrays; CheckOverlapping parses rows into them so that
		/// bridgeSpans stays untouched until OK succeeds.
		/// </summary>
		double[] m_dbMultiSpanVertBeginCurveLength;
		double[] m_dbMultiSpanVertCurveLength;
		double[] m_dbMultiSpanVertEndCurveSlope;

		public BridgeSpans bridgeSpans;

		public DormeRexDoc msbDoc; // The top level class

		public DormeRexMainWindow dormerex;  // The main window

		public VerticalAlignmentData verticalAlignmentData;

		/// <summary>
		/// Set at the end of Window_Loaded; the row-editing handlers do nothing before then.
		/// </summary>
		bool m_blLoaded;

		public BridgeSpanData bridgeSpanData;

		public VerticalAlignment()
		{
			InitializeComponent();

			verticalAlignmentData = new VerticalAlignmentData();
			verticalAlignmentData.VertBeginSlope = "0";
			verticalAlignmentData.verticalCurveData = new System.Collections.ObjectModel.ObservableCollection<VerticalCurveData>();
			// Bindings resolve against verticalAlignmentData, not against the window.
			this.DataContext = verticalAlignmentData;   
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			btnOK.IsEnabled = !msbDoc.m_blModelLocked;

			m_intDormeRexModelSize = bridgeSpans.m_intDormeRexModelSize;
			m_intMultiSpanNumberofVerticalCurves = bridgeSpans.m_intMultiSpanNumberofVerticalCurves;

			// The arrays take the model size rather than the curve count, so rows added by insert
			// or EditAll still fit, up to that size.
			m_dbMultiSpanVertBeginCurveLength = new double[m_intDormeRexModelSize];
			m_dbMultiSpanVertEndCurveSlope = new double[m_intDormeRexModelSize];
			m_dbMultiSpanVertCurveLength = new double[m_intDormeRexModelSize];


			m_dbMultiSpanBeginningSlope = bridgeSpans.m_dbMultiSpanBeginningSlope;
			for (int i = 0; i < m_intDormeRexModelSize; i++)
			{
				m_dbMultiSpanVertBeginCurveLength[i] = bridgeSpans.m_dbMultiSpanVertBeginCurveLength[i];
				m_dbMultiSpanVertEndCurveSlope[i] = bridgeSpans.m_dbMultiSpanVertEndCurveSlope[i];
				m_dbMultiSpanVertCurveLength[i] = bridgeSpans.m_dbMultiSpanVertCurveLength[i];


			}

			verticalAlignmentData.VertBeginSlope = String.Format("{0:g}", m_dbMultiSpanBeginningSlope);

			// Only the first m_intMultiSpanNumberofVerticalCurves entries become rows; the
			// remaining array entries are copied but not shown.
			for (int i = 0; i < m_intMultiSpanNumberofVerticalCurves; i++)
			{
				verticalAlignmentData.verticalCurveData.Add(new VerticalCurveData()
				{
					VertCurveNo = String.Format("Curve {0:d}", i + 1),
					VertBeginLength = String.Format("{0:g}", m_dbMultiSpanVertBeginCurveLength[i]),
					VertEndCurveSlope = String.Format("{0:g}", m_dbMultiSpanVertEndCurveSlope[i]),
					VertCurveLength = String.Format("{0:g}", m_dbMultiSpanVertCurveLength[i])

				});
			}

			string strHeader = "";

			if (msbDoc.m_intUnit == 0) strHeader = "[m]"; // sMKS
			else if (msbDoc.m_intUnit == 1) strHeader = "[ft]"; // Ft - Lb

			dgVerticalAlignment.Columns[1].Header = "Begin Length " + strHeader;
			dgVerticalAlignment.Columns[2].Header = "Curve Length " + strHeader;
			m_blLoaded = true;
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			// The count check comes before CheckOverlapping, which writes each row into arrays of
			// model size and would run past their end if there were more rows.
			if (!CheckValid() || verticalAlignmentData.verticalCurveData.Count > m_intDormeRexModelSize)
			{
				MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}


			if (!CheckOverlapping()) return;

			// The slope is read from the text box rather than from the bound VertBeginSlope,
			// matching what CheckValid parsed.
			bridgeSpans.m_dbMultiSpanBeginningSlope = Convert.ToDouble(txtVertBeginSlope.Text);
			bridgeSpans.m_intMultiSpanNumberofVerticalCurves = verticalAlignmentData.verticalCurveData.Count;
			// Entries past the new count in the bridgeSpans arrays keep their previous values.
			for (int i = 0; i < verticalAlignmentData.verticalCurveData.Count; i++)
			{
				bridgeSpans.m_dbMultiSpanVertBeginCurveLength[i] = Convert.ToDouble(verticalAlignmentData.verticalCurveData[i].VertBeginLength);
				bridgeSpans.m_dbMultiSpanVertEndCurveSlope[i] = Convert.ToDouble(verticalAlignmentData.verticalCurveData[i].VertEndCurveSlope);
				bridgeSpans.m_dbMultiSpanVertCurveLength[i] = Convert.ToDouble(verticalAlignmentData.verticalCurveData[i].VertCurveLength);
			}

			bridgeSpanData.EnableApply = true;
			Close();
		}

		bool CheckOverlapping()
		{
			// Each curve must begin no earlier than the previous curve's end (begin plus length),
			// less a 1e-08 tolerance. With Curve 1 beginning at 10 with length 20, Curve 2 may
			// begin at 30 but not at 29.9. The first curve is never compared.
			for (int i = 0; i < verticalAlignmentData.verticalCurveData.Count; i++)
			{
				m_dbMultiSpanVertBeginCurveLength[i] = Convert.ToDouble(verticalAlignmentData.verticalCurveData[i].VertBeginLength);
				m_dbMultiSpanVertCurveLength[i] = Convert.ToDouble(verticalAlignmentData.verticalCurveData[i].VertCurveLength);

				// Overlapping check is OK at the beginning (i==0)
				if (i > 0 && m_dbMultiSpanVertBeginCurveLength[i] < m_dbMultiSpanVertBeginCurveLength[i - 1] + m_dbMultiSpanVertCurveLength[i - 1] - 1e-08)
				{
					// Curve names are 1-based, so i+1 names the current curve and i the one before
					// it.
					MessageBox.Show(String.Format("Curve {0:d} overlaps with Curve {1:d}. Please make sure no curves are overlapped.", i + 1, i), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
					return false;
				}

			}

			return true;
		}

		bool CheckValid()
		{
			try
			{
				Convert.ToDouble(txtVertBeginSlope.Text);
			}
			catch (Exception)
			{
				return false;
			}

			for (int i = 0; i < verticalAlignmentData.verticalCurveData.Count; i++)
			{
				if (verticalAlignmentData.verticalCurveData[i].Valid == false) return false;
			}

			return true;
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void btnDeleteRow_Click(object sender, RoutedEventArgs e)
		{
			if (m_blLoaded == false) return;

			if (!CheckValid())
			{
				MessageBox.Show("Invalid input! Please correct your input before removing a curve.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			int intCount = verticalAlignmentData.verticalCurveData.Count;

			// At least one curve always remains after a delete.
			if (intCount == 1)
			{
				MessageBox.Show("Only 1 curve remaining. Cannot delete.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			int intIndex = dgVerticalAlignment.SelectedIndex;

			// SelectedIndex is -1 when no row is selected.
			if (intIndex < 0 || intIndex >= intCount)
			{
				MessageBox.Show("Please choose a curve.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			if (MessageBox.Show(String.Format("Are you sure you want to delete Curve {0:d}?", intIndex + 1), "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				verticalAlignmentData.verticalCurveData.RemoveAt(intIndex);
				// Later rows shift up by one, so every name is rebuilt from its position.
				RenameCurves();
			}
		}

		void RenameCurves()
		{	// Re-name all curves
			for (int j = 0; j < verticalAlignmentData.verticalCurveData.Count; j++)
			{
				verticalAlignmentData.verticalCurveData[j].VertCurveNo = String.Format("Curve {0:d}", j + 1);
			}
		}

		private void btnInsertBefore_Click(object sender, RoutedEventArgs e)
		{
			if (m_blLoaded == false) return;

			if (!CheckValid())
			{
				MessageBox.Show("Invalid input! Please correct your input before adding a new curve.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			int intCount = verticalAlignmentData.verticalCurveData.Count;

			int intIndex = dgVerticalAlignment.SelectedIndex;

			if (intIndex < 0 || intIndex >= intCount)
			{
				MessageBox.Show("Please choose a curve.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			if (MessageBox.Show(String.Format("Are you sure you want to insert a new curve before Curve {0:d}?", intIndex + 1), "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				// The new row copies the selected curve's three values and takes its index,
				// pushing the selected curve down one place. Picking Curve 2 of three gives a new
				// Curve 2 and turns the old Curves 2 and 3 into Curves 3 and 4. Until its begin
				// length is changed, the new row starts where the copied curve does, so OK reports
				// an overlap whenever that curve's length exceeds the tolerance.
				verticalAlignmentData.verticalCurveData.Insert(intIndex, new VerticalCurveData()
				{
					VertCurveNo = String.Format("Curve {0:d}", intIndex + 1),
					VertBeginLength = String.Format("{0:g}", verticalAlignmentData.verticalCurveData[intIndex].VertBeginLength),
					VertEndCurveSlope = String.Format("{0:g}", verticalAlignmentData.verticalCurveData[intIndex].VertEndCurveSlope),
					VertCurveLength = String.Format("{0:g}", verticalAlignmentData.verticalCurveData[intIndex].VertCurveLength)

				});

				RenameCurves();
			}
		}

		private void btnEditAll_Click(object sender, RoutedEventArgs e)
		{
			if (m_blLoaded == false) return;

			if (!CheckValid())
			{
				MessageBox.Show("Invalid input! Please correct your input first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			int intNumberOfRows = verticalAlignmentData.verticalCurveData.Count;
			EditAll editallDlg = new EditAll();
			editallDlg.msbDoc = msbDoc;
			editallDlg.dormerex = dormerex;
			editallDlg.Owner = this;

			int i;
			string strLine = "";
			string strAll = "";
			int intNumberOfCols = 3;

			// Each line lists begin length, curve length and end slope in that order, separated by
			// spaces; the parsed values are read back in the same order.
			for (i = 0; i < intNumberOfRows; i++)
			{
				strLine = "";
				strLine += verticalAlignmentData.verticalCurveData[i].VertBeginLength;
				strLine += " ";
				strLine += verticalAlignmentData.verticalCurveData[i].VertCurveLength;
				strLine += " ";
				strLine += verticalAlignmentData.verticalCurveData[i].VertEndCurveSlope;

				strAll += strLine;

				if (i < intNumberOfRows - 1)
				{
					strAll += "\r\n";
				}
			}

			editallDlg.m_strTitle = "Edit";
			editallDlg.m_strGroupBoxHeader = "Vertical Curve Data";
			editallDlg.m_strNumberInfo = "Please enter 3 numbers (Begin Length, Curve Length, and End Slope) for each line below:";
			editallDlg.m_strData = strAll;
			editallDlg.m_intNumberOfCols = intNumberOfCols;
			editallDlg.Owner = this;

			bool result = (bool)editallDlg.ShowDialog();
			int intNumberOfRowsModified = 0;
			double[] dbValues = new double[1];
			if (result)
			{
				strAll = editallDlg.m_strData;
				// A failed conversion leaves the rows as they were.
				if (!msbDoc.ConvertStringToNumbers(strAll, intNumberOfCols, ref intNumberOfRowsModified, ref dbValues)) return;

				// The curve count becomes however many lines were entered, which may exceed the
				// model size; btnOK_Click rejects that case.
				m_intMultiSpanNumberofVerticalCurves = intNumberOfRowsModified;

				verticalAlignmentData.verticalCurveData.Clear();

				for (i = 0; i < m_intMultiSpanNumberofVerticalCurves; i++)
				{
					// Row i reads its three values from dbValues starting at index i*3, so row 1
					// uses indices 3, 4 and 5.
					verticalAlignmentData.verticalCurveData.Add(new VerticalCurveData()
					{
						VertCurveNo = String.Format("Curve {0:d}", i + 1),
						VertBeginLength = String.Format("{0:g}", dbValues[i * intNumberOfCols]),
						VertCurveLength = String.Format("{0:g}", dbValues[i * intNumberOfCols + 1]),
						VertEndCurveSlope = String.Format("{0:g}", dbValues[i * intNumberOfCols + 2])

					});
				}
			}
		}
	}

	/// <summary>
	/// Text form of one vertical curve as shown in a grid row. The values stay strings so the user
	/// can type freely, and Valid reports whether they parse.
	/// </summary>
	public class VerticalCurveData : System.ComponentModel.INotifyPropertyChanged
	{
		private string m_strVertCurveNo;
		private string m_strVertBeginLength;
		private string m_strVertEndCurveSlope;
		private string m_strVertCurveLength;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public string VertCurveNo
		{
			get { return m_strVertCurveNo; }
			set { m_strVertCurveNo = value; OnPropertyChanged("VertCurveNo"); }
		}

		public string VertBeginLength
		{
			get { return m_strVertBeginLength; }
			set { m_strVertBeginLength = value; OnPropertyChanged("VertBeginLength"); }
		}

		public string VertEndCurveSlope
		{
			get { return m_strVertEndCurveSlope; }
			set { m_strVertEndCurveSlope = value; OnPropertyChanged("VertEndCurveSlope"); }
		}

		public string VertCurveLength
		{
			get { return m_strVertCurveLength; }
			set { m_strVertCurveLength = value; OnPropertyChanged("VertCurveLength"); }
		}

		public bool Valid
		{
			// All three fields must parse for the row to be valid; a null field fails TryParse.
			get { double db; return (double.TryParse(m_strVertBeginLength, out db) && double.TryParse(m_strVertEndCurveSlope, out db) && double.TryParse(m_strVertCurveLength, out db)); }
		}

		private void OnPropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}

	public class VerticalAlignmentData : System.ComponentModel.INotifyPropertyChanged
	{
		private string m_strVertBeginSlope;
		private System.Collections.ObjectModel.ObservableCollection<VerticalCurveData> m_lstVerticalCurveData;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public string VertBeginSlope
		{
			get { return m_strVertBeginSlope; }
			set { m_strVertBeginSlope = value; OnPropertyChanged("VertBeginSlope"); }
		}

		public System.Collections.ObjectModel.ObservableCollection<VerticalCurveData> verticalCurveData
		{
			get { return m_lstVerticalCurveData; }
			// Replacing the whole collection raises a change notice so bindings pick up the new
			// list; the window itself only changes the existing collection's contents.
			set { m_lstVerticalCurveData = value; OnPropertyChanged("verticalCurveData"); }
		}

		private void OnPropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
