/*
 * Edits a bridge's horizontal alignment: how the alignment begins (longitudinal direction or a
 * given angle) and a list of horizontal curves. On load the window copies the per-span curve
 * arrays from bridgeSpans and fills a bound collection of string-valued rows. The user edits,
 * inserts or deletes rows, or rewrites them all as text through EditAll. OK then checks that every
 * value parses, that the rows fit the model size and that no curves overlap, before writing back
 * to bridgeSpans. The caller must set msbDoc, bridgeSpans and bridgeSpanData before the window
 * loads, because Window_Loaded and btnOK_Click use them directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace DormeRex
{
	/// <summary>
	/// Interaction logic for HorizontalAlignment.xaml
	/// </summary>

	public partial class HorizontalAlignment : Window
	{
		/// <summary>
		/// Length of the per-span arrays, taken from bridgeSpans; OK refuses more curve rows than
		/// this.
		/// </summary>
		private int m_intDormeRexModelSize;
		/// <summary>
		/// Number of curves to show, taken from bridgeSpans on load and replaced by the row count
		/// after Edit All.
		/// </summary>
		public int m_intMultiSpanNumberofHorizontalCurves;
		/// <summary>
		/// Local working copies sized to the model size; btnOK_Click reuses the begin-length and
		/// curve-length arrays as scratch space for its overlap check.
		/// </summary>
		private double[] m_dbMultiSpanHoriBeginCurveLength;
		private int[] m_intMultiSpanHoriCurveDirection;
		private double[] m_dbMultiSpanHoriRadius;
		private double[] m_dbMultiSpanHoriCurveLength;
		public BridgeSpanData bridgeSpanData;
		public BridgeSpans bridgeSpans;
		public DormeRexDoc msbDoc;
		public DormeRexMainWindow dormerex;
		/// <summary>
		/// Becomes true only at the end of Window_Loaded; the row buttons return early until then,
		/// so they never act on an unfilled collection.
		/// </summary>
		private bool m_blLoaded = false;

		public HorizontalAlignment()
		{
			InitializeComponent();

			// Binding the window to itself lets the XAML grid reach the horizontalCurveData
			// property.
			this.DataContext = this;

			horizontalCurveData = new ObservableCollection<HorizontalCurveData>();
		}

		public ObservableCollection<HorizontalCurveData> horizontalCurveData { get; set; }

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// A locked model disables OK, so edits can be made but never saved.
			btnOK.IsEnabled = !msbDoc.m_blModelLocked;

			// A stored 0 selects the longitudinal direction; any other value selects the beginning
			// angle.
			if (bridgeSpans.m_intAlignmentBeginData == 0)
			{
				rbtLongitudinalDirection.IsChecked = true;
			}
			else
			{
				rbtBeginningAngle.IsChecked = true;
			}
			// The angle panel is enabled only while the angle option is checked; both radio click
			// handlers apply the same rule.
			pnlBeginningAngle.IsEnabled = (bool)rbtBeginningAngle.IsChecked;
			txtBeginningAngle.Text = bridgeSpans.m_dbAlignmentBeginningAngle.ToString();

			m_intDormeRexModelSize = bridgeSpans.m_intDormeRexModelSize;

			m_intMultiSpanNumberofHorizontalCurves = bridgeSpans.m_intMultiSpanNumberofHorizontalCurves;
			m_dbMultiSpanHoriBeginCurveLength = new double[m_intDormeRexModelSize];
			m_intMultiSpanHoriCurveDirection = new int[m_intDormeRexModelSize];
			m_dbMultiSpanHoriRadius = new double[m_intDormeRexModelSize];
			m_dbMultiSpanHoriCurveLength = new double[m_intDormeRexModelSize];

			for (int intspan = 0; intspan < m_intDormeRexModelSize; intspan++)
			{
				m_dbMultiSpanHoriBeginCurveLength[intspan] = bridgeSpans.m_dbMultiSpanHoriBeginCurveLength[intspan];
				m_intMultiSpanHoriCurveDirection[intspan] = bridgeSpans.m_intMultiSpanHoriCurveDirection[intspan];
				m_dbMultiSpanHoriRadius[intspan] = bridgeSpans.m_dbMultiSpanHoriRadius[intspan];
				m_dbMultiSpanHoriCurveLength[intspan] = bridgeSpans.m_dbMultiSpanHoriCurveLength[intspan];
			}

			// Only the first m_intMultiSpanNumberofHorizontalCurves entries become rows; with 3
			// curves the labels are "Curve 1" to "Curve 3". Values are kept as text so bad input
			// can sit in the grid until it is validated.
			for (int intspan = 0; intspan < m_intMultiSpanNumberofHorizontalCurves; intspan++)
			{
				horizontalCurveData.Add(new HorizontalCurveData
				{
					HoriCurveNo = string.Format("Curve {0:d}", intspan + 1),
					HoriBeginLength = string.Format("{0:g}", m_dbMultiSpanHoriBeginCurveLength[intspan]),
					Radius = string.Format("{0:g}", m_dbMultiSpanHoriRadius[intspan]),
					HoriDirection = m_intMultiSpanHoriCurveDirection[intspan],
					HoriCurveLength = string.Format("{0:g}", m_dbMultiSpanHoriCurveLength[intspan])
				});
			}

			string strt_unit = "";
			// A unit value other than 0 or 1 leaves the suffix empty, so the headers carry no
			// unit.
			if (msbDoc.m_intUnit == 0)
			{
				strt_unit = "[m]"; //metric
			}
			else if (msbDoc.m_intUnit == 1)
			{
				strt_unit = "[ft]"; //english
			}
			// Only columns 1, 2 and 4 hold lengths and get a unit; the other columns keep their
			// XAML headers.
			dgHorizontalAlignment.Columns[1].Header = "Begin Length " + strt_unit;
			dgHorizontalAlignment.Columns[2].Header = "Radius " + strt_unit;
			dgHorizontalAlignment.Columns[4].Header = "Curve Length " + strt_unit;

			m_blLoaded = true;
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{

			// The count check keeps the writes below within the arrays, which are sized to the
			// model size.
			if (!CheckValid() || horizontalCurveData.Count > m_intDormeRexModelSize)
			{
				MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			// Each curve must start at or after the end of the previous one; with Curve 1 at 10
			// and length 25 it ends at 35, so a Curve 2 beginning at 30 is rejected and one at 35
			// is accepted. Nothing reaches bridgeSpans until every row passes.
			for (int introw = 0; introw < horizontalCurveData.Count; introw++)
			{
				m_dbMultiSpanHoriBeginCurveLength[introw] = Convert.ToDouble(horizontalCurveData[introw].HoriBeginLength);
				m_dbMultiSpanHoriCurveLength[introw] = Convert.ToDouble(horizontalCurveData[introw].HoriCurveLength);

				if (introw > 0 && m_dbMultiSpanHoriBeginCurveLength[introw] < m_dbMultiSpanHoriBeginCurveLength[introw - 1] + m_dbMultiSpanHoriCurveLength[introw - 1])
				{
					MessageBox.Show(string.Format("Curve {0:d} overlaps with Curve {1:d}. Please make sure no curves are overlapped.", introw + 1, introw), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
					return;
				}
			}

			if ((bool)rbtLongitudinalDirection.IsChecked)
			{
				bridgeSpans.m_intAlignmentBeginData = 0;
			}
			else
			{
				bridgeSpans.m_intAlignmentBeginData = 1;
			}
			// CheckValid has already parsed this text, so the conversion succeeds and the angle is
			// stored even when the longitudinal option is chosen.
			bridgeSpans.m_dbAlignmentBeginningAngle = Convert.ToDouble(txtBeginningAngle.Text);

			// Only the first Count entries are written below; the stored count is what limits
			// later readers to those entries.
			bridgeSpans.m_intMultiSpanNumberofHorizontalCurves = horizontalCurveData.Count;

			for (int intspan = 0; intspan < horizontalCurveData.Count; intspan++)
			{
				bridgeSpans.m_dbMultiSpanHoriBeginCurveLength[intspan] = Convert.ToDouble(horizontalCurveData[intspan].HoriBeginLength);
				bridgeSpans.m_dbMultiSpanHoriRadius[intspan] = Convert.ToDouble(horizontalCurveData[intspan].Radius);
				bridgeSpans.m_intMultiSpanHoriCurveDirection[intspan] = horizontalCurveData[intspan].HoriDirection;
				bridgeSpans.m_dbMultiSpanHoriCurveLength[intspan] = Convert.ToDouble(horizontalCurveData[intspan].HoriCurveLength);
			}

			// Tells the owning span-data window that there are changes to apply.
			bridgeSpanData.EnableApply = true;
			this.Close();
		}

		/// <summary>
		/// The angle is checked by catching a conversion exception, and each row by its Valid
		/// property; direction is an int and needs no check.
		/// </summary>
		private bool CheckValid()
		{
			try
			{
				Convert.ToDouble(txtBeginningAngle.Text);
			}
			catch (Exception)
			{
				return (false);
			}

			for (int introw = 0; introw < horizontalCurveData.Count; introw++)
			{
				if (!horizontalCurveData[introw].Valid)
				{
					return (false);
				}
			}

			return (true);
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		private void btnDeleteRow_Click(object sender, RoutedEventArgs e)
		{
			if (!m_blLoaded)
			{
				return;
			}

			if (!CheckValid())
			{
				MessageBox.Show("Invalid input! Please correct your input before removing a curve.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			int nitemcount = horizontalCurveData.Count;

			// At least one curve must always remain.
			if (nitemcount == 1)
			{
				MessageBox.Show("Only 1 curve remaining. Cannot delete.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			// SelectedIndex is -1 when no row is selected, which the range check turns into a
			// prompt.
			int npos = dgHorizontalAlignment.SelectedIndex;
			if (npos < 0 || npos >= nitemcount)
			{
				MessageBox.Show("Please choose a curve.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			if (MessageBox.Show(string.Format("Are you sure you want to delete Curve {0:d}?", npos + 1), "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				// Removing a row leaves the later labels off by one until RenameCurves renumbers
				// them.
				horizontalCurveData.RemoveAt(npos);
				RenameCurves();
			}
		}

		/// <summary>
		/// Labels are stored text rather than computed from position, so every insert or delete
		/// must call this to keep them numbered 1..Count in order.
		/// </summary>
		private void RenameCurves()
		{
			for (int introw = 0; introw < horizontalCurveData.Count; introw++)
			{
				horizontalCurveData[introw].HoriCurveNo = string.Format("Curve {0:d}", introw + 1);
			}
		}

		private void btnInsertBefore_Click(object sender, RoutedEventArgs e)
		{
			if (!m_blLoaded)
			{
				return;
			}

			if (!CheckValid())
			{
				MessageBox.Show("Invalid input! Please correct your input before adding a new curve.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			int nitemcount = horizontalCurveData.Count;
			int npos = dgHorizontalAlignment.SelectedIndex;
			if (npos < 0 || npos >= nitemcount)
			{
				MessageBox.Show("Please choose a curve.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			if (MessageBox.Show(string.Format("Are you sure you want to insert a new curve before Curve {0:d}?", npos + 1), "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				// The new row copies the selected row's values and takes its index, pushing the
				// selected row down; selecting Curve 2 gives two equal rows at positions 2 and 3.
				// The copied values are already strings, so the "g" format leaves them unchanged.
				horizontalCurveData.Insert(npos, new HorizontalCurveData
				{
					HoriCurveNo = string.Format("Curve {0:d}", npos + 1),
					HoriBeginLength = string.Format("{0:g}", horizontalCurveData[npos].HoriBeginLength),
					Radius = string.Format("{0:g}", horizontalCurveData[npos].Radius),
					HoriDirection = horizontalCurveData[npos].HoriDirection,
					HoriCurveLength = string.Format("{0:g}", horizontalCurveData[npos].HoriCurveLength)
				});
				RenameCurves();
			}
		}

		private void rbtLongitudinalDirection_Click(object sender, RoutedEventArgs e)
		{
			pnlBeginningAngle.IsEnabled = (bool)rbtBeginningAngle.IsChecked;
		}

		private void rbtBeginningAngle_Click(object sender, RoutedEventArgs e)
		{
			pnlBeginningAngle.IsEnabled = (bool)rbtBeginningAngle.IsChecked;
		}

		private void btnEditAll_Click(object sender, RoutedEventArgs e)
		{
			if (!m_blLoaded)
			{
				return;
			}

			if (!CheckValid())
			{
				MessageBox.Show("Invalid input! Please correct your input first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			int nitemcount = horizontalCurveData.Count;

			EditAll editall = new EditAll();
			editall.msbDoc = msbDoc;
			editall.dormerex = dormerex;
			editall.Owner = this;

			int introw;
			string strData = "";
			string strRow;
			// Each line holds four numbers in the order ConvertStringToNumbers reads them back:
			// begin length, radius, direction, curve length.
			int intcol = 4;
			// Fields are separated by spaces and lines by CRLF with no trailing break, so two
			// curves give "10 500 1 25\r\n40 300 0 20".
			for (introw = 0; introw < nitemcount; introw++)
			{
				strRow = "";
				strRow += horizontalCurveData[introw].HoriBeginLength;
				strRow += " ";
				strRow += horizontalCurveData[introw].Radius;
				strRow += " ";
				strRow += horizontalCurveData[introw].HoriDirection;
				strRow += " ";
				strRow += horizontalCurveData[introw].HoriCurveLength;

				strData += strRow;

				if (introw < nitemcount - 1)
				{
					strData += "\r\n";
				}
			}

			editall.m_strTitle = "Edit";
			editall.m_strGroupBoxHeader = "Horizontal Curve Data";
			editall.m_strNumberInfo = "Please enter 4 numbers (Begin Length, Radius, Direction (enter '0' for Left or '1' for Right), and Curve Length) for each line below:";
			editall.m_strData = strData;
			editall.m_intNumberOfCols = intcol;
			editall.Owner = this;

			// ShowDialog returns a nullable bool, and Value reads it directly.
			bool dlgresult = editall.ShowDialog().Value;

			int nnumberOfRows = 0;
			double[] values = new double[1];

			if (dlgresult == true)
			{
				strData = editall.m_strData;  // Change Value

				if (!msbDoc.ConvertStringToNumbers(strData, intcol, ref nnumberOfRows, ref values))
				{
					//error message has been shown
					return;
				}
				m_intMultiSpanNumberofHorizontalCurves = nnumberOfRows;  // set number of curves

				// Populate data
				horizontalCurveData.Clear();

				// values is a flat row-major array, so row i's fields sit at i*4+0 to i*4+3; row
				// 1's radius is values[5]. The cast truncates direction, so 1.7 becomes 1. The row
				// count is not capped here; OK checks it against the model size.
				for (introw = 0; introw < m_intMultiSpanNumberofHorizontalCurves; introw++)
				{
					horizontalCurveData.Add(new HorizontalCurveData
					{
						HoriCurveNo = string.Format("Curve {0:d}", introw + 1),
						HoriBeginLength = string.Format("{0:g}", values[introw * intcol + 0]),
						Radius = string.Format("{0:g}", values[introw * intcol + 1]),
						HoriDirection = (int)values[introw * intcol + 2],
						HoriCurveLength = string.Format("{0:g}", values[introw * intcol + 3])
					});
				}
			}
		}
	}

	/// <summary>
	/// One grid row. Lengths and radius are strings so unparsable text can stay in the grid until
	/// Valid is checked. Change notification lets the grid show labels rewritten by RenameCurves.
	/// </summary>
	public class HorizontalCurveData : System.ComponentModel.INotifyPropertyChanged
	{
		private string m_strHoriCurveNo;
		private string m_strHoriBeginLength;
		private string m_strRadius;
		private int m_intHoriDirection;
		private string m_strHoriCurveLength;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public string HoriCurveNo
		{
			get { return m_strHoriCurveNo; }
			set { m_strHoriCurveNo = value; OnPropertyChanged("HoriCurveNo"); }
		}

		public string HoriBeginLength
		{
			get { return m_strHoriBeginLength; }
			set { m_strHoriBeginLength = value; OnPropertyChanged("HoriBeginLength"); }
		}

		public string Radius
		{
			get { return m_strRadius; }
			set { m_strRadius = value; OnPropertyChanged("Radius"); }
		}

		public int HoriDirection
		{
			get { return m_intHoriDirection; }
			set { m_intHoriDirection = value; OnPropertyChanged("HoriDirection"); }
		}

		public string HoriCurveLength
		{
			get { return m_strHoriCurveLength; }
			set { m_strHoriCurveLength = value; OnPropertyChanged("HoriCurveLength"); }
		}

		/// <summary>
		/// True only when begin length, radius and curve length all parse as doubles; the label and
		/// direction are not checked.
		/// </summary>
		public bool Valid
		{
			get { return (IsNumber(m_strHoriBeginLength) && IsNumber(m_strRadius) && IsNumber(m_strHoriCurveLength)); }
		}

		private static bool IsNumber(string str)
		{
			double db;
			return double.TryParse(str, out db);
		}

		private void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate first means a handler removed between the null check and the
			// call does not cause a null invocation.
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
