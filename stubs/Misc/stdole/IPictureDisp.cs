// Stand-in for stdole.IPictureDisp, the OLE picture the add-in's ribbon callback OnGetImage returns and
// ExcelAddin.GetMsoImage casts to (written from those callers). Without OLE under Mono, the picture carries the
// .NET image itself: StdPicture wraps an Image for OnGetImage to hand back, and Image reads it out.
using System.Drawing;

namespace stdole
{
	public interface IPictureDisp
	{
		Image Image { get; }
	}

	public class StdPicture : IPictureDisp
	{
		private readonly Image image;

		public StdPicture(Image image)
		{
			this.image = image;
		}

		public Image Image
		{
			get { return image; }
		}
	}
}
