// Stands in for the SourceGrid grid library (cell controllers: mouse selection, tool tips and the
// base class the forms derive from); written from the project's callers, with only the members they use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace SourceGrid.Cells.Controllers
{
    /// <summary>Receives the grid's cell events. A controller added to the grid gets the events of
    /// every cell; one added to a cell gets only that cell's.</summary>
    public class ControllerBase
    {
        public virtual void OnMouseDown(CellContext sender, MouseEventArgs e)
        {
        }

        public virtual void OnMouseUp(CellContext sender, MouseEventArgs e)
        {
        }

        public virtual void OnMouseMove(CellContext sender, MouseEventArgs e)
        {
        }

        public virtual void OnMouseEnter(CellContext sender, EventArgs e)
        {
        }

        public virtual void OnMouseLeave(CellContext sender, EventArgs e)
        {
        }

        /// <summary>After an editor wrote a new value into the cell.</summary>
        public virtual void OnValueChanged(CellContext sender, EventArgs e)
        {
        }

        /// <summary>Before editing starts; setting Cancel keeps the cell from being edited.</summary>
        public virtual void OnEditStarting(CellContext sender, CancelEventArgs e)
        {
        }
    }

    /// <summary>The controllers of a grid or a cell, in the order they were added.</summary>
    public class ControllerContainer
    {
        private readonly List<ControllerBase> controllers = new List<ControllerBase>();

        public void AddController(ControllerBase controller)
        {
            if (controller != null && !controllers.Contains(controller))
                controllers.Add(controller);
        }

        /// <summary>The first controller of the given type (or a type derived from it), else null.</summary>
        public ControllerBase FindController(Type type)
        {
            return controllers.Find(c => type.IsInstanceOfType(c));
        }

        internal ControllerBase[] ToArray()
        {
            return controllers.ToArray();
        }
    }

    /// <summary>Selects cells with the mouse. Default is the controller every new grid gets.</summary>
    public class MouseSelection : ControllerBase
    {
        public static MouseSelection Default { get; set; } = new MouseSelection();

        public MouseSelection()
        {
            MouseButtons = MouseButtons.Left;
        }

        /// <summary>The buttons that select.</summary>
        public MouseButtons MouseButtons { get; set; }

        /// <summary>A click focuses the cell and selects it alone; with Ctrl it adds the cell to the
        /// selection or takes it out; with Shift it selects from the focused cell to the clicked one.</summary>
        public override void OnMouseDown(CellContext sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons) == 0)
                return;
            GridVirtual grid = sender.Grid;
            var selection = grid.Selection;
            bool control = (Control.ModifierKeys & Keys.Control) == Keys.Control
                && (grid.SpecialKeys & GridSpecialKeys.CtrlMouseSelection) == GridSpecialKeys.CtrlMouseSelection;
            bool shift = (Control.ModifierKeys & Keys.Shift) == Keys.Shift
                && (grid.SpecialKeys & GridSpecialKeys.ShiftMouseSelection) == GridSpecialKeys.ShiftMouseSelection;

            if (selection.EnableMultiSelection && shift && grid.IsValidPosition(selection.ActivePosition))
            {
                Position active = selection.ActivePosition;
                selection.ResetSelection(true);
                selection.SelectRange(new Range(active, sender.Position), true);
            }
            else if (selection.EnableMultiSelection && control)
            {
                bool select = !selection.IsSelectedCell(sender.Position);
                selection.Focus(sender.Position, false);
                selection.SelectCell(sender.Position, select);
            }
            else
            {
                selection.Focus(sender.Position, true);
            }
        }

        /// <summary>Dragging with a selecting button held selects from the focused cell to the cell
        /// under the mouse.</summary>
        public override void OnMouseMove(CellContext sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons) == 0)
                return;
            var selection = sender.Grid.Selection;
            Position active = selection.ActivePosition;
            if (!selection.EnableMultiSelection || !sender.Grid.IsValidPosition(active))
                return;
            Range range = new Range(active, sender.Position);
            if (selection.GetSelectionRegion().Count == 1 && selection.GetSelectionRegion()[0].Equals(range))
                return;
            selection.ResetSelection(true);
            selection.SelectRange(range, true);
        }
    }

    /// <summary>Shows the cell's ToolTipText while the mouse is over the cell.</summary>
    public class ToolTipText : ControllerBase
    {
        public override void OnMouseEnter(CellContext sender, EventArgs e)
        {
            if (sender.Cell != null)
                sender.Grid.ShowToolTip(sender.Cell.ToolTipText);
        }

        public override void OnMouseLeave(CellContext sender, EventArgs e)
        {
            sender.Grid.ShowToolTip(null);
        }
    }
}
