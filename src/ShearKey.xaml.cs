/*
 * Edits the shear key parameters held on a BridgeAbutments object: initial elastic stiffness,
 * ultimate capacity, yield force, gap and whether an elastic-perfectly-plastic gap model is used.
 * The constructor binds a ShearKeyData with default strings, and Window_Loaded replaces them with
 * the abutment's current values. The caller therefore has to set bridgeAbutments and msbDoc before
 * the window loads. A checkbox chooses whether the ultimate capacity or the yield force field is
 * shown. OK parses all four fields, writes them back and closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
	/// <summary>
	/// Interaction logic for shearkey.xaml
	/// </summary>
	public partial class ShearKey : Window
	{
		public ShearKeyData shearKeyData;
		public BridgeAbutments bridgeAbutments;
		public DormeRexDoc msbDoc;

		public ShearKey()
		{
			InitializeComponent();

			shearKeyData = new ShearKeyData();
			
			shearKeyData.InitialElasticStiffness = "17000";
			shearKeyData.UltimateCapacity = "0.3";
			shearKeyData.YieldForce = "2000";
			shearKeyData.Gap = "0";
			DataContext = shearKeyData;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Editing stays possible in a locked model, but the changes cannot be committed.
			btnOK.IsEnabled = !msbDoc.m_blModelLocked;

			//load existing data
			shearKeyData.InitialElasticStiffness = bridgeAbutments.InitialElasticStiffness.ToString();
			shearKeyData.UltimateCapacity = bridgeAbutments.UltimateCapacity.ToString();
			shearKeyData.YieldForce = bridgeAbutments.YieldForce.ToString();
			shearKeyData.Gap = bridgeAbutments.Gap.ToString();
			// Setting IsChecked from code does not raise Click, so UpdateControls is called
			// explicitly next to match the panels to the loaded flag.
			chkElasticPPGap.IsChecked = bridgeAbutments.UseElasticPPGap;

			UpdateControls();

			string strLengthUnit = "";
			string strForceUnit = "";
			string strStiffnessPerLineLengthUnit = "";
			// The US system labels the gap and stiffness in inches, not feet. Ultimate capacity
			// gets no unit label.
			if (msbDoc.m_intUnit == (int)Units.SI)
			{
				strLengthUnit = "[m]";
				strForceUnit = "[kN]";
				strStiffnessPerLineLengthUnit = @"[kN/m]";
			}
			else if (msbDoc.m_intUnit == (int)Units.US)
			{
				strLengthUnit = "[in]";
				strForceUnit = "[kip]";
				strStiffnessPerLineLengthUnit = "[kip/in]";
			}
			lblGapUnit.Content = strLengthUnit;
			lblInitialElasticStiffnessUnit.Content = strStiffnessPerLineLengthUnit;
			lblYieldForceUnit.Content = strForceUnit;
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			// Both the hidden and the visible field must hold a number, because all four values
			// are written back regardless of the checkbox.
			if (!(shearKeyData.Valid && CheckValid()))
			{
				MessageBox.Show("Invalid input! Please correct your input and try again.",
					"DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			// The nullable IsChecked is cast straight to bool.
			bridgeAbutments.UseElasticPPGap = (bool)chkElasticPPGap.IsChecked;
			bridgeAbutments.InitialElasticStiffness = Convert.ToDouble(shearKeyData.InitialElasticStiffness);
			bridgeAbutments.UltimateCapacity = Convert.ToDouble(shearKeyData.UltimateCapacity);
			bridgeAbutments.YieldForce = Convert.ToDouble(shearKeyData.YieldForce);
			bridgeAbutments.Gap = Convert.ToDouble(shearKeyData.Gap);

			Close();
		}

		private bool CheckValid()
		{
			try
			{
				Convert.ToDouble(txtInitialElasticStiffness.Text);
			}
			catch (Exception)
			{
				return false;
			}

			try
			{
				Convert.ToDouble(txtUltimateCapacity.Text);
			}
			catch (Exception)
			{
				return false;
			}

			try
			{
				Convert.ToDouble(txtYieldForce.Text);
			}
			catch (Exception)
			{
				return false;
			}

			try
			{
				Convert.ToDouble(txtGap.Text);
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void chkElasticPPGap_Click(object sender, RoutedEventArgs e)
		{
			UpdateControls();
		}

		private void UpdateControls()
		{
			// Collapsed is assigned last, so it is the state that holds and the hidden panel takes
			// no layout space. Checked shows only the yield force; unchecked shows only the
			// ultimate capacity.
			if (chkElasticPPGap.IsChecked == true)
			{
				pnlUltimateCapacity.Visibility = Visibility.Hidden;
				pnlUltimateCapacity.Visibility = Visibility.Collapsed;
				pnlYieldForce.Visibility = Visibility.Visible;
			}
			else
			{
				pnlUltimateCapacity.Visibility = Visibility.Visible;
				pnlYieldForce.Visibility = Visibility.Hidden;
				pnlYieldForce.Visibility = Visibility.Collapsed;
			}
		}
	}

	public class ShearKeyData : System.ComponentModel.INotifyPropertyChanged
	{
		private string m_strInitialElasticStiffness;
		private string m_strUltimateCapacity;
		private string m_strYieldForce;
		private string m_strGap;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public string InitialElasticStiffness
		{
			get { return m_strInitialElasticStiffness; }
			set { m_strInitialElasticStiffness = value; OnPropertyChanged("InitialElasticStiffness"); }
		}

		public string UltimateCapacity
		{
			get { return m_strUltimateCapacity; }
			set { m_strUltimateCapacity = value; OnPropertyChanged("UltimateCapacity"); }
		}

		public string YieldForce
		{
			get { return m_strYieldForce; }
			set { m_strYieldForce = value; OnPropertyChanged("YieldForce"); }
		}

		public string Gap
		{
			get { return m_strGap; }
			set { m_strGap = value; OnPropertyChanged("Gap"); }
		}

		public bool Valid
		{
			get
			{
				// Only null is rejected here; the text box parse in CheckValid catches empty or
				// non-numeric input.
				return (m_strInitialElasticStiffness != null)
					&& (m_strUltimateCapacity != null)
					&& (m_strYieldForce != null)
					&& (m_strGap != null);
			}
		}

		private void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate to a local means the null check and the call use the same
			// handler list.
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
