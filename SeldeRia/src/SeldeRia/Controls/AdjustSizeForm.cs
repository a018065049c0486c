/*
 * Lets the user choose how the selected control picture on the active sheet is sized. Load
 * resolves the selection to a shape and its ControlField through GetControlPictures, closes at
 * once if the selection is not such a picture, and fills the radio buttons and size boxes from the
 * field's SwiperStyle and the shape. OK checks both sizes before changing anything. It then writes
 * the mode and sizes into SwiperStyle, and resizes the shape only in fixed mode.
 */
using System;
using System.Windows.Forms;
using NetOffice.ExcelApi;
using Talsarix.WebClient.Util;

namespace SeldeRia.Controls
{
    /// <summary>
    /// 调整大小 of the selected swiper control: either its picture keeps the size of the placeholder
    /// picture it is (占位图, TempSizeType "auto"), or it gets a fixed width and height ("fixed").
    /// The choice is stored in the control's SwiperStyle; fixed sizes are also applied to the
    /// picture.
    /// </summary>
    public partial class AdjustSizeForm : FormBase
    {
        /// <summary>
        /// The selected shape and its field are set in Load and used by OK.
        /// </summary>
        private Shape shape;
        private ControlField field;

        public AdjustSizeForm()
        {
            InitializeComponent();
            radioButtonAuto.Text = SeldaRa.AdjustSizeForm_OccupancyMap;
        }

        private void AdjustSizeForm_Load(object sender, EventArgs e)
        {
            var picture = ExcelAddin.ThisAddin.Application.Selection as Picture;
            var pictures = ExcelAddin.ThisAddin.GetControlPictures(ExcelAddin.ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet);
            // ShapeRange[1] is the first selected shape; if its ID is not among the sheet's
            // control pictures, the form closes without editing anything.
            if (picture == null || !pictures.ContainsKey(picture.ShapeRange[1].ID))
            {
                Close();
                return;
            }
            shape = picture.ShapeRange[1];
            field = pictures[shape.ID];
            // Created here so that OK can write into the style without a null check.
            if (field.SwiperStyle == null)
            {
                field.SwiperStyle = new SwiperStyle();
            }
            radioButtonFixed.Checked = field.SwiperStyle.TempSizeType == "fixed";
            radioButtonAuto.Checked = !radioButtonFixed.Checked;
            // The cast truncates, so a width of 120.75 shows as 120.
            textBoxWidth.Text = ((int)shape.Width).ToString();
            textBoxHeight.Text = ((int)shape.Height).ToString();
        }

        private void radioButtonFixed_CheckedChanged(object sender, EventArgs e)
        {
            textBoxWidth.Enabled = textBoxHeight.Enabled = radioButtonFixed.Checked;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            int width, height;
            if (!int.TryParse(textBoxWidth.Text.Trim(), out width) || width <= 0)
            {
                MessageBox.Show(SeldaRa.AdjustSizeForm_WidthMustGreaterThanZero, SeldaRa.System_Tip);
                return;
            }
            if (!int.TryParse(textBoxHeight.Text.Trim(), out height) || height <= 0)
            {
                MessageBox.Show(SeldaRa.AdjustSizeForm_HeightMustGreaterThanZero, SeldaRa.System_Tip);
                return;
            }
            SwiperStyle style = field.SwiperStyle;
            if (radioButtonFixed.Checked)
            {
                style.TempSizeType = "fixed";
                shape.Width = width;
                shape.Height = height;
            }
            else
            {
                // In auto mode the shape keeps its current size, and only its ID is recorded with
                // the style.
                style.TempSizeType = "auto";
                style.TempShapeId = shape.ID;
            }
            // Stored in both modes, so choosing auto with boxes 200 and 100 still saves "200" and
            // "100".
            style.TempSizeWidth = width.ToString();
            style.TempSizeHeight = height.ToString();
            DialogResult = DialogResult.OK;
        }
    }
}
