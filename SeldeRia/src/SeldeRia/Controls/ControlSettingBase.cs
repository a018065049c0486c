using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NetOffice.ExcelApi.Enums;
using FileUitl = WordAddInBase.Util.FileUitl;

namespace SeldeRia.Controls
{
    /// <summary>
    /// Shared part of the dashboard control setting forms (button, combobox, choice, slider, tab,
    /// swiper, marquee): the field being edited (a new one sized on the selection when null), the
    /// optional report parameter the control is bound to, the placement, and on OK a picture of
    /// the control put on the active sheet. The caller stores controlField after OK.
    /// </summary>
    public class ControlSettingBase : SettingBase
    {
        protected Label labelDataParam;
        protected System.Windows.Forms.ComboBox comboBoxDataParam;
        protected RadioButton radioButtonXlFreeFloating;
        protected RadioButton radioButtonXlMove;
        protected Button buttonOK;
        protected Button buttonCancel;
        private bool bindParam;

        /// <summary>
        /// Takes the field (a new one placed on the selection when null) and adds the common rows
        /// below the form's own rows, starting at top.
        /// </summary>
        protected void InitCommon(ControlField field, int top, bool bindParam)
        {
            if (field == null)
            {
                this.controlField = new ControlField();
                InitPosition();
            }
            else
            {
                this.controlField = field;
            }
            this.bindParam = bindParam;
            this.SuspendLayout();
            if (bindParam)
            {
                labelDataParam = new Label() { AutoSize = true, Location = new Point(12, top + 3), Name = "labelDataParam", Text = "绑定参数:" };
                comboBoxDataParam = new System.Windows.Forms.ComboBox() { DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList, Location = new Point(120, top), Name = "comboBoxDataParam", Size = new Size(200, 21) };
                this.Controls.Add(labelDataParam);
                this.Controls.Add(comboBoxDataParam);
                top += 28;
            }
            radioButtonXlFreeFloating = new RadioButton() { AutoSize = true, Checked = true, Location = new Point(12, top), Name = "radioButtonXlFreeFloating", Text = "大小、位置均固定" };
            radioButtonXlMove = new RadioButton() { AutoSize = true, Location = new Point(180, top), Name = "radioButtonXlMove", Text = "随单元格移动" };
            top += 32;
            buttonOK = new Button() { Location = new Point(230, top), Name = "buttonOK", Size = new Size(75, 25), Text = "确定", UseVisualStyleBackColor = true };
            buttonCancel = new Button() { DialogResult = DialogResult.Cancel, Location = new Point(311, top), Name = "buttonCancel", Size = new Size(75, 25), Text = "取消", UseVisualStyleBackColor = true };
            buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.Controls.Add(radioButtonXlFreeFloating);
            this.Controls.Add(radioButtonXlMove);
            this.Controls.Add(buttonOK);
            this.Controls.Add(buttonCancel);
            this.AcceptButton = buttonOK;
            this.CancelButton = buttonCancel;
            this.ClientSize = new Size(400, top + 37);
            this.Load += new EventHandler(this.ControlSettingBase_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Keeps an existing shape's position, size, name and placement for the new picture.
        /// </summary>
        public void SetPositon(NetOffice.ExcelApi.Shape shape)
        {
            if (shape.Placement == XlPlacement.xlFreeFloating)
            {
                radioButtonXlFreeFloating.Checked = true;
            }
            else if (shape.Placement == XlPlacement.xlMove)
            {
                radioButtonXlMove.Checked = true;
            }
            this.left = shape.Left;
            this.top = shape.Top;
            this.width = shape.Width;
            this.height = shape.Height;
            this.shapeName = shape.Name;
        }

        private void ControlSettingBase_Load(object sender, EventArgs e)
        {
            if (bindParam && GetParamsObject())
            {
                comboBoxDataParam.Items.AddRange(paramsObjs.ParamDict.Values.Select(p => (object)p.Alias).ToArray());
                MappedSource source = controlField.DataSource;
                if (source != null)
                {
                    ResObject param = paramsObjs.ParamDict.Values.FirstOrDefault(p => p.Id == source.ParamID) ?? GetParamByAlias(source.ParamAlias, paramsObjs.ParamDict);
                    if (param != null)
                    {
                        comboBoxDataParam.Text = param.Alias;
                    }
                }
                if (comboBoxDataParam.SelectedIndex < 0 && comboBoxDataParam.Items.Count > 0)
                {
                    comboBoxDataParam.SelectedIndex = 0;
                }
            }
            LoadStyle();
            IsInitFinish = true;
        }

        /// <summary>
        /// Shows the field's style in the form's rows.
        /// </summary>
        protected virtual void LoadStyle()
        {
        }

        /// <summary>
        /// Writes the form's rows into the field's style; false (after a message) keeps the form
        /// open. A bad colour throws PropertyException.
        /// </summary>
        protected virtual bool SaveStyle()
        {
            return true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (!CheckControlCollection(this.Controls))
            {
                return;
            }
            try
            {
                if (!SaveStyle())
                {
                    return;
                }
            }
            catch (PropertyException exception)
            {
                MessageBox.Show(exception.Message + SeldaRa.ControlsSettingForm_RGB);
                return;
            }
            if (bindParam)
            {
                // As in DateSettingForm: the bound parameter is hidden from the parameter layout.
                controlField.DataSource = new MappedSource() { SourceType = "2" };
                ResObject param = paramsObjs == null ? null : GetParamByAlias(comboBoxDataParam.Text, paramsObjs.ParamDict);
                if (param != null)
                {
                    controlField.DataSource.ParamID = param.Id;
                    controlField.DataSource.ParamAlias = param.Alias;
                    CheckParamsIsUsed(param.Id, param.Alias);
                }
            }
            AddControlPicture();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Puts a picture of the control (a box with its type) on the active sheet at the held
        /// position. A new shape is named type + free index, an edited one keeps its name.
        /// </summary>
        private void AddControlPicture()
        {
            int w = Math.Max(1, (int)Math.Round(this.width * 1.4));
            int h = Math.Max(1, (int)Math.Round(this.height * 1.32));
            string path = Path.GetTempFileName();
            using (Bitmap bitmap = new Bitmap(w, h))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                g.DrawRectangle(Pens.Gray, 0, 0, w - 1, h - 1);
                StringFormat format = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                g.DrawString(this.Text, SystemFonts.DefaultFont, Brushes.Black, new RectangleF(0, 0, w, h), format);
                bitmap.Save(path, ImageFormat.Png);
            }
            NetOffice.ExcelApi.Worksheet worksheet = ExcelAddin.ThisAddin.ActiveWorkbook.ActiveSheet as NetOffice.ExcelApi.Worksheet;
            NetOffice.ExcelApi.Shape shape = worksheet.Shapes.AddPicture(path, NetOffice.OfficeApi.Enums.MsoTriState.msoCTrue,
                NetOffice.OfficeApi.Enums.MsoTriState.msoCTrue, this.left, this.top, this.width, this.height);
            FileUitl.SafeDelete(path);
            controlField.ShapeId = shape.ID;
            if (newControl)
            {
                string type = controlField.Type.ToLower();
                shape.Name = type + ExcelAddin.ThisAddin.getSameSharpIndex(1, type, worksheet.Shapes);
            }
            else
            {
                shape.Name = this.shapeName;
            }
            shape.Placement = radioButtonXlMove.Checked ? XlPlacement.xlMove : XlPlacement.xlFreeFloating;
            // The new picture is left selected, as a pasted one is: the swiper's size form that
            // follows reads the selection.
            shape.Select();
        }

        /// <summary>
        /// A colour box shows its colour once it holds "#RRGGBB" (six bare hex digits get the #).
        /// </summary>
        protected void textBoxColour_TextChanged(object sender, EventArgs e)
        {
            TextBox colourTb = sender as TextBox;
            if (new Regex("^[0-9a-fA-F]{6}$").IsMatch(colourTb.Text))
            {
                colourTb.Text = "#" + colourTb.Text;
                return;
            }
            if (!new Regex("^#[0-9a-fA-F]{6}$").IsMatch(colourTb.Text))
            {
                colourTb.BackColor = new TextBox().BackColor;
                return;
            }
            colourTb.BackColor = Color.FromArgb((int)(Convert.ToInt32(colourTb.Text.Substring(1), 16) + 0xFF000000L));
        }

        /// <summary>
        /// Fills a list box of fixed choices (label → stored value) and selects the stored value,
        /// else the first choice.
        /// </summary>
        protected static void InitChoice(System.Windows.Forms.ComboBox combo, Dictionary<string, string> choices, string value)
        {
            combo.Items.Clear();
            combo.Items.AddRange(choices.Keys.ToArray());
            string label = choices.FirstOrDefault(c => c.Value == value).Key;
            combo.SelectedIndex = label == null ? 0 : combo.Items.IndexOf(label);
        }

        protected static string GetChoice(System.Windows.Forms.ComboBox combo, Dictionary<string, string> choices)
        {
            return choices[(string)combo.SelectedItem];
        }
    }
}
