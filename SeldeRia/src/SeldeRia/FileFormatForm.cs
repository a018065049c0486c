/*
 * Lets the user build a JSON file-format definition for one catalog field, with keys ID, Display,
 * FileName and Content. InitFields must run before the form is shown: it reads the field's path
 * and its siblings from CatalogService, fills the combo boxes and restores an earlier definition.
 * buttonOK_Click checks the choices and every ${name} token against those combo items, then stores
 * the JSON in FileFormatDefine and closes with OK.
 */
using System;
using System.Windows.Forms;
using Talsarix.WebClient.Util;
using Talsarix.WebClient.Http;

namespace SeldeRia
{
    public partial class FileFormatForm : FormBase
    {
        /// <summary>
        /// Written by buttonOK_Click; read it once the dialog has returned OK.
        /// </summary>
        public string FileFormatDefine { get; set; }
        private CatalogService _cataServ;
        public FileFormatForm(AddinWebConnect conn)
        {
            InitializeComponent();
            _cataServ = new CatalogService(conn);
        }

        internal void InitFields(string fieldId,string define)
        {
            ICatalogElement[] cataTree = _cataServ.getCatalogElementPath(fieldId);
            // The path needs at least two elements: the last is the field itself, the only key
            // choice, and the one before it is the parent whose children fill the other lists.
            string acctEleId = cataTree[cataTree.Length - 2].id;
            ICatalogElement[] fields = _cataServ.getChildElements(acctEleId);
            comboBoxKey.Items.Add(new FiledProperty.ResObjectComboItem(cataTree[cataTree.Length - 1]));
            Newtonsoft.Json.Linq.JObject formatObj = null ;
            // An earlier definition must hold Display, FileName and Content; the two texts are
            // restored as typed, even if they match no list item.
            if (!string.IsNullOrEmpty(define))
            {
                formatObj = Newtonsoft.Json.Linq.JObject.Parse(define);
                comboBoxDisplay.Text = formatObj["Display"].ToString();
                comboBoxFileName.Text = formatObj["FileName"].ToString();
            }
            foreach (ICatalogElement field in fields)
            {
                // Each sibling becomes a ${name} token, and OK accepts only tokens found in these
                // item lists.
                comboBoxDisplay.Items.Add("$"+"{"+field.name+ "}");
                comboBoxFileName.Items.Add("$" + "{" + field.name + "}");
                comboBoxContent.Items.Add(new FiledProperty.ResObjectComboItem(field));
                // Selecting while items are added restores the saved Content by element id; with
                // no match nothing is selected and OK refuses.
                if(formatObj != null && field.id == formatObj["Content"].ToString())
                {
                    comboBoxContent.SelectedIndex = comboBoxContent.Items.Count - 1;
                }
            }
            comboBoxKey.SelectedIndex = 0;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (comboBoxContent.SelectedIndex < 0)
            {
                MessageBox.Show(SeldaRa.FileFormat_NoContent);
                return;
            }
            string display = comboBoxDisplay.Text;
            if (display == "")
            {
                MessageBox.Show(SeldaRa.FileFormat_NoDisplay);
                return;
            }
            // Example "a$$b${Name}": the '$' at 1 pairs with the one at 2 and is skipped, then
            // "${Name}" at 4 to 10 must be an item.
            int index = display.IndexOf('$');
            while (index>=0 && index < display.Length - 1)
            {
                if (display[index + 1] == '$')
                {
                    index++;
                }
                else if (display[index + 1] == '{')
                {
                    // The first '}' after the '$' ends the token; with none the text is rejected.
                    int end2 = display.IndexOf('}', index);
                    if(end2<0)
                    {
                        MessageBox.Show(SeldaRa.FileFormat_DisplayError);
                        return;
                    }
                    var key = display.Substring(index, end2 + 1 - index);
                    if(!comboBoxDisplay.Items.Contains(key))
                    {
                        MessageBox.Show(SeldaRa.FileFormat_DisplayError);
                        return;
                    }
                    index = end2;
                }
                // A '$' followed by any other character, or a '$' at the very end, stays plain
                // text.
                index = display.IndexOf('$', index+1);
            }

            string fileName = comboBoxFileName.Text;
            if (fileName == "")
            {
                MessageBox.Show(SeldaRa.FileFormat_NoFileName);
                return;
            }
            // Same scan as for Display, checked against the file-name list.
            index = fileName.IndexOf('$');
            while (index >= 0 && index < fileName.Length - 1)
            {
                if (fileName[index + 1] == '$')
                {
                    index++;
                }
                else if (fileName[index + 1] == '{')
                {
                    int end2 = fileName.IndexOf('}', index);
                    if (end2 < 0)
                    {
                        MessageBox.Show(SeldaRa.FileFormat_FileError);
                        return;
                    }
                    var key = fileName.Substring(index, end2 + 1 - index);
                    if (!comboBoxFileName.Items.Contains(key))
                    {
                        MessageBox.Show(SeldaRa.FileFormat_FileError);
                        return;
                    }
                    index = end2;
                }
                index = fileName.IndexOf('$', index + 1);
            }


            // ID and Content are element ids taken from the selected combo items.
            Newtonsoft.Json.Linq.JObject formatObj = new Newtonsoft.Json.Linq.JObject();
            formatObj["ID"] = ((FiledProperty.ResObjectComboItem)comboBoxKey.SelectedItem).ResObj.Id;
            formatObj["Display"] = display;
            formatObj["FileName"] = fileName;
            formatObj["Content"] = ((FiledProperty.ResObjectComboItem)comboBoxContent.SelectedItem).ResObj.Id;
            this.FileFormatDefine = formatObj.ToString();

            // Reached only when every check passes; each failed check shows a message and leaves
            // the dialog open.
            this.DialogResult = DialogResult.OK;
        }
    }
}
