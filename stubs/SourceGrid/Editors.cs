// Stands in for the SourceGrid grid library (cell editors: the base class, the text and combo box
// editors, the editor factory and the in-place edit session); written from the project's callers,
// with only the members they use.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DevAge.ComponentModel;
using DevAge.Windows.Forms;
using SourceGrid.Cells.Edit;

namespace SourceGrid.Cells.Editors
{
    /// <summary>Edits a cell's value in a control placed over the cell. One editor may serve many
    /// cells; it edits one at a time.</summary>
    public abstract class EditorBase
    {
        private System.Windows.Forms.Control control;

        protected EditorBase(Type valueType)
        {
            ValueType = valueType;
            EditableMode = EditableMode.Default;
        }

        /// <summary>The type of the values the editor writes into the cell.</summary>
        public Type ValueType { get; private set; }

        public EditableMode EditableMode { get; set; }

        /// <summary>The edit control, created on first use.</summary>
        public System.Windows.Forms.Control Control
        {
            get
            {
                if (control == null)
                {
                    control = CreateControl();
                    EditSession.Attach(this, control);
                }
                return control;
            }
        }

        protected abstract System.Windows.Forms.Control CreateControl();

        /// <summary>Shows the cell's value in the control when editing starts.</summary>
        public abstract void SetEditValue(object editValue);

        /// <summary>The value in the control when editing ends.</summary>
        public abstract object GetEditedValue();

        /// <summary>Converts the edited value to the cell's value type and writes it into the cell;
        /// the grid's and the cell's controllers then get OnValueChanged. False when the value does
        /// not convert.</summary>
        public virtual bool SetCellValue(CellContext cellContext, object p_NewValue)
        {
            object value;
            try
            {
                value = ObjectToValue(p_NewValue);
            }
            catch (Exception)
            {
                return false;
            }
            ICell cell = cellContext.Cell;
            if (cell == null)
                return false;
            if (Equals(cell.Value, value))
                return true;
            cell.Value = value;
            cellContext.Grid.RaiseValueChanged(cellContext);
            return true;
        }

        /// <summary>Lets a subclass turn the edited object into the value stored in the cell.</summary>
        protected virtual void OnConvertingObjectToValue(ConvertingObjectEventArgs e)
        {
        }

        /// <summary>Lets a subclass give the text shown for a value; a value left as is is shown
        /// with ToString.</summary>
        protected virtual void OnConvertingValueToDisplayString(ConvertingObjectEventArgs e)
        {
        }

        internal string ValueToDisplayString(object value)
        {
            ConvertingObjectEventArgs e = new ConvertingObjectEventArgs(value);
            OnConvertingValueToDisplayString(e);
            if (e.Value is string)
                return (string)e.Value;
            return (value == null ? null : value.ToString()) ?? string.Empty;
        }

        internal object ObjectToValue(object edited)
        {
            ConvertingObjectEventArgs e = new ConvertingObjectEventArgs(edited);
            OnConvertingObjectToValue(e);
            object value = e.Value;
            if (value == null || ValueType == null || ValueType.IsInstanceOfType(value))
                return value;
            TypeConverter converter = TypeDescriptor.GetConverter(ValueType);
            if (!converter.CanConvertFrom(value.GetType()))
                throw new FormatException("Cannot convert " + value.GetType() + " to " + ValueType);
            return converter.ConvertFrom(null, CultureInfo.CurrentCulture, value);
        }
    }

    /// <summary>Edits the value as text.</summary>
    public class TextBox : EditorBase
    {
        private object startValue;

        public TextBox(Type valueType)
            : base(valueType)
        {
        }

        protected override System.Windows.Forms.Control CreateControl()
        {
            return new EditTextBox { BorderStyle = System.Windows.Forms.BorderStyle.None, AutoSize = false };
        }

        /// <summary>Takes Enter and Escape itself, so they end the edit instead of pressing the
        /// form's accept or cancel button.</summary>
        private class EditTextBox : System.Windows.Forms.TextBox
        {
            protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
            {
                return keyData == System.Windows.Forms.Keys.Enter || keyData == System.Windows.Forms.Keys.Escape || base.IsInputKey(keyData);
            }
        }

        public override void SetEditValue(object editValue)
        {
            startValue = editValue;
            Control.Text = ValueToDisplayString(editValue);
        }

        /// <summary>The typed text; an unchanged text gives the value editing started with.</summary>
        public override object GetEditedValue()
        {
            if (Control.Text == ValueToDisplayString(startValue))
                return startValue;
            return Control.Text;
        }
    }

    /// <summary>Picks the value from a drop-down list.</summary>
    public class ComboBox : EditorBase
    {
        private readonly System.Collections.ICollection standardValues;

        public ComboBox(Type valueType)
            : this(valueType, null, false)
        {
        }

        /// <summary>standardValues fill the list; exclusive makes it a fixed list (no typing).</summary>
        public ComboBox(Type valueType, System.Collections.ICollection standardValues, bool exclusive)
            : base(valueType)
        {
            this.standardValues = standardValues;
            StandardValuesExclusive = exclusive;
        }

        private bool StandardValuesExclusive { get; set; }

        public new DevAgeComboBox Control
        {
            get { return (DevAgeComboBox)base.Control; }
        }

        protected override System.Windows.Forms.Control CreateControl()
        {
            DevAgeComboBox combo = new DevAgeComboBox();
            if (StandardValuesExclusive)
                combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            if (standardValues != null)
                combo.Items.AddRange(standardValues.Cast<object>().ToArray());
            return combo;
        }

        /// <summary>Selects the list item equal to the value, or showing the same text.</summary>
        public override void SetEditValue(object editValue)
        {
            DevAgeComboBox combo = Control;
            string text = ValueToDisplayString(editValue);
            int index = -1;
            for (int i = 0; i < combo.Items.Count && index < 0; i++)
            {
                if (Equals(combo.Items[i], editValue))
                    index = i;
            }
            for (int i = 0; i < combo.Items.Count && index < 0; i++)
            {
                if (ValueToDisplayString(combo.Items[i]) == text)
                    index = i;
            }
            combo.SelectedIndex = index;
            if (index < 0 && combo.DropDownStyle != System.Windows.Forms.ComboBoxStyle.DropDownList)
                combo.Text = text;
        }

        public override object GetEditedValue()
        {
            DevAgeComboBox combo = Control;
            if (combo.SelectedItem != null)
                return combo.SelectedItem;
            return combo.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDownList ? null : combo.Text;
        }
    }

    /// <summary>Gives the editor for a value type.</summary>
    public static class Factory
    {
        public static EditorBase Create(Type type)
        {
            return new TextBox(type);
        }
    }
}

namespace SourceGrid.Cells.Edit
{
    using SourceGrid.Cells.Editors;

    /// <summary>Runs an in-place edit: places the editor's control over the cell, and writes the
    /// value back on Enter, on leaving the control or on a combo choice; Escape drops the edit.</summary>
    internal static class EditSession
    {
        private static EditorBase activeEditor;
        private static CellContext activeContext;

        internal static void Attach(EditorBase editor, System.Windows.Forms.Control control)
        {
            control.Visible = false;
            control.KeyDown += (s, e) =>
            {
                if (e.KeyCode == System.Windows.Forms.Keys.Enter || e.KeyCode == System.Windows.Forms.Keys.Escape)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    EndFrom(control, e.KeyCode == System.Windows.Forms.Keys.Enter, true);
                }
            };
            control.Leave += (s, e) => EndFrom(control, true, false);
            var combo = control as System.Windows.Forms.ComboBox;
            if (combo != null)
                combo.SelectionChangeCommitted += (s, e) => EndFrom(control, true, true);
        }

        /// <summary>Ends the edit when the control is the one editing (a hidden control of an
        /// earlier edit may still get Leave).</summary>
        private static void EndFrom(System.Windows.Forms.Control control, bool apply, bool refocus)
        {
            if (activeEditor != null && activeEditor.Control == control)
                End(apply, refocus);
        }

        /// <summary>Starts editing the cell of the context; false when the cell has no editor or a
        /// controller cancelled.</summary>
        internal static bool Begin(CellContext context, char? firstChar)
        {
            End(true, false);
            ICell cell = context.Cell;
            if (cell == null || cell.Editor == null || cell.Editor.EditableMode == EditableMode.None)
                return false;
            CancelEventArgs cancel = new CancelEventArgs();
            context.Grid.RaiseEditStarting(context, cancel);
            if (cancel.Cancel)
                return false;

            EditorBase editor = cell.Editor;
            System.Windows.Forms.Control control = editor.Control;
            if (control.Parent != context.Grid)
            {
                if (control.Parent != null)
                    control.Parent.Controls.Remove(control);
                context.Grid.Controls.Add(control);
            }
            control.Bounds = context.Grid.RangeToRectangle(context.CellRange);
            editor.SetEditValue(cell.Value);
            activeEditor = editor;
            activeContext = context;
            control.Visible = true;
            control.BringToFront();
            control.Focus();
            var textBox = control as System.Windows.Forms.TextBox;
            if (textBox != null)
            {
                if (firstChar.HasValue)
                    textBox.Text = firstChar.Value.ToString();
                textBox.SelectionStart = textBox.Text.Length;
            }
            return true;
        }

        /// <summary>Ends the running edit; apply writes the edited value into the cell, refocus gives
        /// the keyboard back to the grid.</summary>
        internal static void End(bool apply, bool refocus)
        {
            EditorBase editor = activeEditor;
            if (editor == null)
                return;
            CellContext context = activeContext;
            activeEditor = null;
            if (context.Grid.IsDisposed || editor.Control.IsDisposed)
                return;
            if (apply)
                editor.SetCellValue(context, editor.GetEditedValue());
            editor.Control.Visible = false;
            context.Grid.Invalidate();
            if (refocus)
                context.Grid.Focus();
        }
    }
}
