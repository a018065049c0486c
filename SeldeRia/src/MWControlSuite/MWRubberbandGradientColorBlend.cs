/*
 * Holds one color stop, a color and a position, for a gradient. By default the color is
 * CornflowerBlue and the position is 0. The static helpers split an array of stops into parallel
 * color and position arrays in the same order.
 */
using System.Drawing;

namespace MWControlSuite
{
	public class MWRubberbandGradientColorBlend
	{
		Color cColor = Color.CornflowerBlue;
		float fPosition;

		public MWRubberbandGradientColorBlend()
		{
		}

		public MWRubberbandGradientColorBlend(Color cColor, float fPosition)
		{
			this.cColor = cColor;
			this.fPosition = fPosition;
		}

		public Color Color
		{
			get{return this.cColor;}
			set{this.cColor = value;}
		}

		public float Position
		{
			get{return this.fPosition;}
			// Positions outside 0 to 1 are ignored, so setting -0.2 keeps the previous position.
			set{if(value >= 0 && value <= 1)this.fPosition = value;}
		}

		public static Color[] GetColorArray(MWRubberbandGradientColorBlend[] amwrgcb)
		{
			// An empty input gives an empty array, and index i always matches element i.
			Color[] acRet = new Color[amwrgcb.Length];
			for(int iCount = 0;iCount < amwrgcb.Length ; iCount++)
			{
				acRet[iCount] = amwrgcb[iCount].Color;
			}
			return acRet;
		}

		public static float[] GetPositionArray(MWRubberbandGradientColorBlend[] amwrgcb)
		{
			float[] acRet = new float[amwrgcb.Length];
			for(int iCount = 0;iCount < amwrgcb.Length ; iCount++)
			{
				acRet[iCount] = amwrgcb[iCount].Position;
			}
			return acRet;
		}
	}
}
