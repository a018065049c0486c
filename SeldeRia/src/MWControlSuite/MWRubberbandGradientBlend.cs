/*
 * Holds one factor and position pair for a gradient blend. The static helpers turn an array of
 * pairs into two parallel arrays, where index i of each comes from element i.
 */
namespace MWControlSuite
{
	public class MWRubberbandGradientBlend
	{
		private float fFactor;
		private float fPosition;

		public MWRubberbandGradientBlend()
		{
		}

		public MWRubberbandGradientBlend(float fFactor, float fPosition)
		{
			this.fFactor = fFactor;
			this.fPosition = fPosition;
		}

		public float Factor
		{
			get{return fFactor;}
			// Values outside 0 to 1 are ignored and the old value is kept, so setting 1.5 leaves
			// Factor unchanged; the constructor stores its arguments without this check.
			set{if(value >= 0 && value <= 1)fFactor = value;}
		}

		public float Position
		{
			get{return fPosition;}
			set{if(value >= 0 && value <= 1)fPosition = value;}
		}

		public static float[] GetFactorArray(MWRubberbandGradientBlend[] amwrgb)
		{
			// An empty input gives an empty array; a null element throws when its Factor is read.
			float[] afRet = new float[amwrgb.Length];
			for(int iCount = 0;iCount < amwrgb.Length;iCount++)
			{
				afRet[iCount] = amwrgb[iCount].Factor;
			}
			return afRet;
		}

		public static float[] GetPositionArray(MWRubberbandGradientBlend[] amwrgb)
		{
			float[] afRet = new float[amwrgb.Length];
			for(int iCount = 0;iCount < amwrgb.Length;iCount++)
			{
				afRet[iCount] = amwrgb[iCount].Position;
			}
			return afRet;
		}
	}
}
