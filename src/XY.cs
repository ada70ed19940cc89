using System;

namespace DormeRex
{
	//-------------------------------------------------------------------
	//XY class
	//-------------------------------------------------------------------
	public class XY
	{
		public double X;
		public double Y;
	}

	/// <summary>
	/// Pairs a numeric key with a text label.
	/// </summary>
	public class XSTRY
	{
		public double X;
		public String Y;
	}

	public class XISTRY
	{
		public double X;
		public int I;
		public String Y;
	}

}
