using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
	/// <summary>
	/// Interaction logic for RectangularBentcap.xaml
	/// </summary>
	public partial class RectangularBentcap : Window
	{
		public BridgeBentCaps bridgeBentCaps;
		public BridgeBentcapData bridgeBentcapData;
		private double m_dbCrossSectionArea;
		private double m_dbIhori;

		private double m_dbIvert;
		private double m_dbShearModulus;
		private double m_dbTorsionConstant;
		private double m_dbUnitWeight;

		private double m_dbWeightPerUnitLength;
		private double m_dbYoungsModulus;
		public DormeRexDoc msbDoc;
		public DormeRexMainWindow dormerex;
		public RectangularBentcapData rectangularBentcapData;

		public RectangularBentcap()
		{
			InitializeComponent();

			rectangularBentcapData = new RectangularBentcapData();
			rectangularBentcapData.Width = "6.0";
			rectangularBentcapData.Height = "4.0";

			rectangularBentcapData.CrossSectionArea = "24";
			rectangularBentcapData.HoriMomentOfInertia = "32";
			rectangularBentcapData.VertMomentOfInertia = "72";
			rectangularBentcapData.TorsionConstant = "75";
			rectangularBentcapData.WeightPerUnitLength = "3.6";

			DataContext = rectangularBentcapData;
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			if (!(rectangularBentcapData.Valid && CheckValid()))
			{
				MessageBox.Show("Invalid input! Please correct your input and try again.",
					"DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			UItoData();

			msbDoc.m_blIsModified = true;

			DialogResult = true;
			Close();
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private bool CheckValid()
		{
			try
			{
				Convert.ToDouble(txtWidth.Text);
			}
			catch (Exception)
			{
				return false;
			}

			try
			{
				Convert.ToDouble(txtHeight.Text);
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		private void UItoData()
		{
			bridgeBentcapData.CrossSectionArea = rectangularBentcapData.CrossSectionArea;
			bridgeBentcapData.HoriMomentOfInertia = rectangularBentcapData.HoriMomentOfInertia;
			bridgeBentcapData.VertMomentOfInertia = rectangularBentcapData.VertMomentOfInertia;
			bridgeBentcapData.TorsionConstant = rectangularBentcapData.TorsionConstant;
			bridgeBentcapData.WeightPerUnitLength = rectangularBentcapData.WeightPerUnitLength;

			bridgeBentCaps.m_dbBentcapHorizontalWidth = Convert.ToDouble(rectangularBentcapData.Width);
			bridgeBentCaps.m_dbBentcapVerticalHeight = Convert.ToDouble(rectangularBentcapData.Height);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			btnOK.IsEnabled = !msbDoc.m_blModelLocked;

			rectangularBentcapData.m_dbBentcapRho = Convert.ToDouble(bridgeBentcapData.UnitWeight);
			rectangularBentcapData.m_intUnit = msbDoc.m_intUnit;

			rectangularBentcapData.Width = bridgeBentCaps.m_dbBentcapHorizontalWidth.ToString();
			rectangularBentcapData.Height = bridgeBentCaps.m_dbBentcapVerticalHeight.ToString();

			string strAreaUnit = "";
			string strMomentOfInertiaUnit = "";
			string strUnitLengthWeightUnit = "";
			string strLengthUnit = "";
			if (msbDoc.m_intUnit == (int)Units.SI)
			{
				strAreaUnit = "[m2]";
				strMomentOfInertiaUnit = "[m4]";
				strUnitLengthWeightUnit = "[kN/m]";
				strLengthUnit = "[m]";
			}
			else if (msbDoc.m_intUnit == (int)Units.US)
			{
				strAreaUnit = "[ft2]";
				strMomentOfInertiaUnit = "[ft4]";
				strUnitLengthWeightUnit = "[kip/ft]";
				strLengthUnit = "[ft]";
			}

			lblWidthUnit.Content = strLengthUnit;
			lblHeightUnit.Content = strLengthUnit;
			lblCrossSectionAreaUnit.Content = strAreaUnit;
			lblIhoriUnit.Content = strMomentOfInertiaUnit;
			lblIvertUnit.Content = strMomentOfInertiaUnit;
			lblTorsionConstantUnit.Content = strMomentOfInertiaUnit;
			lblUnitLengthWeightUnit.Content = strUnitLengthWeightUnit;
		}
	}
}
