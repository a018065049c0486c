/*
 * Copies a self-query field's name, alias, data type, business caliber and description into text
 * boxes once, at construction; later changes to the field are not reflected.
 */
using Talsarix.WebClient.Util;

namespace SeldeRia.SelfQuery
{
    /// <summary>
    /// Shows a self-query field's properties (read only).
    /// </summary>
    public partial class SelfQueryPropertyForm : FormBase
    {
        public SelfQueryPropertyForm(SeldeRia.Module.SelfQueryField field)
        {
            InitializeComponent();
            this.Text = SeldaRa.Property;
            textBoxName.Text = field.name;
            textBoxAlias.Text = field.alias;
            textBoxDataType.Text = field.dataType;
            textBoxCaliber.Text = field.businessCaliber;
            textBoxDesc.Text = field.desc;
        }
    }
}
