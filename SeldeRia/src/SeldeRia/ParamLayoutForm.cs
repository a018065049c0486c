/*
 * Lets the user arrange a workbook's report parameters on a two-dimensional layout grid (grid1)
 * and bind parameters to workbook cells through a side list (dataGridView1). Init reads the
 * workbook's settings XML and rebuilds the saved bindings, hidden set, layout and alignment, then
 * appends parameters the saved settings do not cover. popupmenu_cellsChanged keeps the list in
 * step with the grid, so the list shows every parameter not currently placed on the layout. Drag
 * and drop moves parameters between grid cells, from the list onto the grid, and from the grid
 * back to the list. buttonOK_Click turns the grid and list into ParamLayout, HiddenParam,
 * BindParams and ParamLayoutAlign for the caller to read after the dialog closes, and the nested
 * PopupMenu controller performs the grid editing commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Workbook = NetOffice.ExcelApi.Workbook;
using Talsarix.ExtensionWrapper;
using Talsarix.WebClient.Util;
using Newtonsoft.Json;
using System.Xml;
using System.Threading;
using System.Linq;
using System.Text.RegularExpressions;
using SeldeRia.Fill;
using SeldeRia.FiledProperty;
using Talsarix.WebClient;

namespace SeldeRia
{
  /// <summary>
  /// Init must run before the form is used, because the drag, list and OK handlers all read
  /// GlobalDict, which only Init assigns.
  /// </summary>
  public class ParamLayoutForm : FormBase
  {
    /// <summary>
    /// Only the workbook's name is kept; the workbook property resolves it again on every read, so
    /// a closed or renamed workbook makes the property return null.
    /// </summary>
    private string workbookName;
    private Workbook workbook
    {
      get
      {
        // Linear scan of the host application's open workbooks on each access; the first workbook
        // whose Name matches wins.
        foreach (Workbook wb in ExcelAddin.ThisAddin.Application.Workbooks)
          if (wb.Name == workbookName)
            return wb;
        return null;
      }
      // The setter keeps only the name, so assigning null throws a NullReferenceException.
      set { workbookName = value.Name; }
    }
    /// <summary>
    /// Height given to every layout row whenever popupmenu_cellsChanged runs; the constructor
    /// replaces the default of 16 with the system window caption height.
    /// </summary>
    private int captionHeight = 16;
    /// <summary>
    /// The one PopupMenu attached to grid1; the toolbar buttons, the right-click menu and
    /// grid1_DragDrop all act through it, so they share its selection-based behaviour.
    /// </summary>
    private PopupMenu popMenuController;

    public ParamLayoutForm()
    {
      // The SourceGrid default mouse-selection controller is static, so it is replaced before
      // InitializeComponent creates grid1; grids that take the default controller get
      // MyMouseSelection with its drag and edit rules.
      SourceGrid.Cells.Controllers.MouseSelection.Default = new MyMouseSelection();

      InitializeComponent();
      // Provisional workbook taken from the active workbook; Init later overwrites it with the
      // workbook it is given.
      workbook = ExcelAddin.ThisAddin.ActiveWorkbook;

      this.grid1.AllowDrop = true;
      this.grid1.DragEnter += new DragEventHandler(grid1_DragEnter);
      this.grid1.DragOver += new DragEventHandler(grid1_DragOver);
      this.grid1.DragDrop += new DragEventHandler(grid1_DragDrop);
      this.grid1.DragLeave += new EventHandler(grid1_DragLeave);
      this.grid1.RangePaint += new SourceGrid.RangePaintEventHandler(grid1_RangePaint);
      captionHeight = SystemInformation.CaptionHeight;

      // The controller is added to grid1 so right-clicks open its menu, and its CellsChangedEvent
      // is routed to popupmenu_cellsChanged so merge, split, row or column removal and clear
      // refresh the list.
      popMenuController = new PopupMenu { Grid = this.grid1 };
      this.grid1.Controller.AddController(popMenuController);
      popMenuController.CellsChangedEvent += new PopupMenu.CellsChangedDelegate(popupmenu_cellsChanged);

      // The list accepts drops of grid cells only, which is how a parameter is taken off the
      // layout.
      dataGridView1.DragEnter += new DragEventHandler(dataGridView1_DragEnter);
      dataGridView1.DragOver += new DragEventHandler(dataGridView1_DragOver);
      dataGridView1.DragDrop += new DragEventHandler(dataGridView1_DragDrop);
      dataGridView1.AllowDrop = true;

      // Any failure loading the toolbar images is swallowed, so the form still opens, with buttons
      // that may lack images.
      try
      {
        Size size = new Size(16, 16);
        toolStripButtonMerge.Image = SeldeRia.Resource.RibbonUI.MergeCells;
        toolStripButtonSplit.Image = SeldeRia.Resource.RibbonUI.SplitCells;
        toolStripButtonInsertRow.Image = SeldeRia.Resource.RibbonUI.TableRowsInsertBelowExcel;
        toolStripButtonDeleteRow.Image = SeldeRia.Resource.RibbonUI.TableRowsDelete;
        toolStripButtonInsertCol.Image = SeldeRia.Resource.RibbonUI.TableColumnsInsertRightExcel;
        toolStripButtonDeleteCol.Image = SeldeRia.Resource.RibbonUI.TableColumnsDeleteExcel;
        toolStripButtonAlignLeft.Image = SeldeRia.Resource.RibbonUI.AlignLeft;
        toolStripButtonAlignCenter.Image = SeldeRia.Resource.RibbonUI.AlignCenter;
        toolStripButtonAlignRight.Image = SeldeRia.Resource.RibbonUI.AlignRight;
        toolStripButtonClear.Image = SeldeRia.Resource.RibbonUI.Delete;
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Dropping a grid cell on the list empties that grid cell and adds a list row for its
    /// parameter, inserted at the row under the pointer. This handler builds the row itself rather
    /// than calling popupmenu_cellsChanged.
    /// </summary>
    private void dataGridView1_DragDrop(object sender, DragEventArgs e)
    {
      if (e.Data.GetDataPresent(typeof(CellDragObject)))
      {
        CellDragObject obj = (CellDragObject)e.Data.GetData(typeof(CellDragObject));
        CellObj cell = obj.Grid[obj.Pos].Value as CellObj;
        // The source cell is blanked before the row is built, so the parameter leaves the grid
        // even if building the row later fails.
        obj.Grid[obj.Pos].Value = CellObj.CreateCell(new CellObj()).Value;

        Point pt = this.dataGridView1.PointToClient(new Point(e.X, e.Y));
        DataGridView.HitTestInfo info = this.dataGridView1.HitTest(pt.X, pt.Y);

        DataGridViewRow newRow = new DataGridViewRow();

        string id = cell.GetKey();
        // Keys containing _TALSARIX_Dice_ are looked up by alias instead of by key.
        if (id.Contains("_TALSARIX_Dice_"))
        {
            id = cell.alias;
        }
        // For keys with either prefix only the text after the last underscore is used as the
        // lookup id; for example "BIZATTR_x_y" becomes "y".
        if (id.StartsWith("BIZATTR"))
        {
            var arr = Regex.Split(id, "_", RegexOptions.IgnoreCase);
            id = arr[arr.Length - 1];
        }
        if (id.StartsWith("BizViewOutField"))
        {
            var arr = Regex.Split(id, "_", RegexOptions.IgnoreCase);
            id = arr[arr.Length - 1];
        }

        // Column positions matter: 0 alias, 1 reports, 2 bound cell text, 3 Bind/Cancel button, 4
        // visible check box. Every list handler and buttonOK_Click read the cells by these
        // indexes.
        newRow.Cells.Add(new DataGridViewTextBoxCell { Value = cell.alias });//显示参数别名
        newRow.Cells.Add(new DataGridViewTextBoxCell { Value = GlobalDict.GetParamReports(id, cell.alias) });

        newRow.Cells.Add(new DataGridViewTextBoxCell());
        newRow.Cells.Add(new DataGridViewButtonCell { Value = SeldaRa.ParamLayoutForm_Bind });
        newRow.Cells.Add(new DataGridViewCheckBoxCell { Value = false });

        // The row Tag carries the ResObject, looked up by the derived id and then by alias; if
        // neither key is in ParamDict the indexer throws KeyNotFoundException.
        if (GlobalDict.ParamDict.ContainsKey(id))
        {
          newRow.Tag = GlobalDict.ParamDict[id];
        }
        else
        {
          newRow.Tag = GlobalDict.ParamDict[cell.alias];
        }

        // HitTest returns row index -1 below the last row or on the header, in which case the row
        // is appended at the end.
        if(info.RowIndex >= 0)
          dataGridView1.Rows.Insert(info.RowIndex, newRow);
        else
          dataGridView1.Rows.Add(newRow);
      }
    }


    /// <summary>
    /// Left empty; the Move effect chosen in DragEnter stays for the whole drag.
    /// </summary>
    void dataGridView1_DragOver(object sender, DragEventArgs e)
    {
    }

    void dataGridView1_DragEnter(object sender, DragEventArgs e)
    {
      // Only grid cells are accepted here, so a list row dragged onto the list itself gets no drop
      // effect.
      if (e.Data.GetDataPresent(typeof(CellDragObject)))
      {
        e.Effect = DragDropEffects.Move;
      }
    }

    /// <summary>
    /// Rebuilds the list so it holds one row for each ParamDict parameter whose alias is not on the
    /// grid, keeping each row's bound cell and visibility by alias. As a side step it resets every
    /// grid row to captionHeight.
    /// </summary>
    private void popupmenu_cellsChanged()
    {

      Dictionary<string, object> paramSelected = new Dictionary<string, object>();
      for (int i = 0; i < grid1.RowsCount; i++)
      {
        grid1.Rows.SetHeight(i, captionHeight);

        for (int j = 0; j < grid1.ColumnsCount; j++)
        {
          SourceGrid.Cells.ICell cell = grid1[i, j];
          if (cell == null)
            continue;
          // A spanned cell is returned for every position it covers, so it is counted only at its
          // own origin row and column.
          if (cell.RowSpan > 1 || cell.ColumnSpan > 1)
            if (cell.Row.Index != i || cell.Column.Index != j)
              continue;

          CellObj obj = cell.Value as CellObj;
          if (obj == null || !obj.IsParam)
            continue;
          // paramSelected collects the aliases of parameter cells now on the grid; duplicates are
          // ignored.
          string paramKey = obj.alias;
          foreach (var bp in GlobalDict.ParamDict)
          {
            if (bp.Value.Name == obj.name && bp.Value.Alias == obj.alias)
            {
              paramKey = bp.Value.Alias;
              break;
            }
          }
          if (!paramSelected.ContainsKey(paramKey))
            paramSelected.Add(paramKey, null);
        }
      }

      // Snapshot of each existing list row before the list is cleared, keyed by alias, holding the
      // bound cell and the visible flag as text; for a repeated alias the first row wins.
      Dictionary<string, string[]> bpSetting = new Dictionary<string, string[]>(); //【ResObj.alias，【cell，Visible】】
      for (int i = 0; i < dataGridView1.Rows.Count;i++ )
      {
          DataGridViewRow r = dataGridView1.Rows[i];
          string cell = r.Cells[2].Value as string;
          if (!bpSetting.ContainsKey(r.Cells[0].Value as string))
          {
              bpSetting.Add(r.Cells[0].Value as string, new string[] { cell,r.Cells[4].Value.ToString() });
          }
      }

      // Rows come back in ParamDict order, so the list's previous order and any rows added by
      // dropping are replaced.
      dataGridView1.Rows.Clear();

      foreach (var item in GlobalDict.ParamDict)
      {
          if (!paramSelected.ContainsKey(item.Value.Alias))
          {
              DataGridViewRow r = new DataGridViewRow();
              r.Cells.Add(new DataGridViewTextBoxCell { Value = item.Value.Alias });
              r.Cells.Add(new DataGridViewTextBoxCell { Value = GlobalDict.GetParamReports(item.Key, item.Value.Alias) });
              object paraObj = null;
              string cell1 = r.Cells[0].Value as string;
              bool visible = false;
              // An existing row's settings take precedence; BindParams is consulted only for
              // aliases that had no row, such as a parameter just taken off the grid. Since every
              // previous row has an entry, a row that was unbound stays unbound even when
              // BindParams holds a binding for its alias.
              if (bpSetting.ContainsKey(cell1) && bpSetting[cell1].Count() >= 2)
              {
                  paraObj = bpSetting[cell1][0];
                  bool.TryParse(bpSetting[cell1][1], out visible);
              }
              else if (BindParams != null)
              {
                  foreach (var bp in BindParams)
                  {
                      if (bp.Alias == item.Value.Alias)
                      {
                          paraObj = bp.Cell;
                          visible = bp.Visible;
                          break;
                      }
                  }
              }
              // Button state encodes binding: no cell gives the Bind caption with a null Tag, a
              // bound cell gives the Cancel caption with Tag "1". dataGridView1_CellClick reads
              // that Tag to choose between binding and unbinding.
              if (paraObj == null)
              {
                  r.Cells.Add(new DataGridViewTextBoxCell());
                  r.Cells.Add(new DataGridViewButtonCell { Value = SeldaRa.ParamLayoutForm_Bind });
              }
              else
              {
                  r.Cells.Add(new DataGridViewTextBoxCell { Value = paraObj });
                  DataGridViewButtonCell button = new DataGridViewButtonCell { Value = SeldaRa.ExcelAddin_Cancel };
                  button.Tag = "1";
                  r.Cells.Add(button);
              }
              r.Cells.Add(new DataGridViewCheckBoxCell { Value = visible });
              r.Tag = item.Value;
              dataGridView1.Rows.Add(r);
          }
      }
    }

    /// <summary>
    /// Leaving the grid clears the drop highlight.
    /// </summary>
    private void grid1_DragLeave(object sender, EventArgs e)
    {
      dragPos = SourceGrid.Position.Empty;
      this.grid1.Refresh();
    }

    /// <summary>
    /// Grid position under the pointer during a drag; Empty means no highlight is drawn.
    /// </summary>
    SourceGrid.Position dragPos = SourceGrid.Position.Empty;
    void grid1_RangePaint(SourceGrid.GridVirtual sender, SourceGrid.RangePaintEventArgs e)
    {
      // Draws a 2-pixel dark blue frame around the hovered cell, covering its full row and column
      // span.
      if (e.DrawingRange.Contains(dragPos))
      {
        SourceGrid.Cells.ICell cell = grid1[dragPos];
        Rectangle rect = grid1.RangeToRectangle(SourceGrid.Range.From(dragPos, cell.RowSpan, cell.ColumnSpan));
        e.GraphicsCache.Graphics.DrawRectangle(new Pen(Color.DarkBlue, 2), rect);
      }
    }

    /// <summary>
    /// Drops onto grid1. A drop outside any cell targets the first EMPTY cell of the last row, or
    /// else a new or first row at column 0. A grid cell is then swapped with the target; a list row
    /// is written into the target.
    /// </summary>
    void grid1_DragDrop(object sender, DragEventArgs e)
    {
      Point pt = this.grid1.PointToClient(new Point(e.X, e.Y));
      SourceGrid.Position pos = grid1.PositionAtPoint(pt);

      // insert new line
      if (pos.Row < 0 || pos.Column < 0)
      {
        for (int col = 0; col < grid1.ColumnsCount; col++)
        {
          // Scans the last row left to right and takes the first cell whose value has id "EMPTY".
          SourceGrid.Cells.ICell cell = grid1[this.grid1.RowsCount - 1, col];
          if (cell != null)
          {
            CellObj obj = cell.Value as CellObj;
            if (obj.id == "EMPTY")
            {
              pos = new SourceGrid.Position(this.grid1.RowsCount - 1, col);
              break;
            }
          }
        }

        if (pos.Row < 0 || pos.Column < 0)
        {
          // CheckEmptyAndInsert already creates the first row when the grid has none; only
          // otherwise is a new row appended and filled with empty cells.
          if (!popMenuController.CheckEmptyAndInsert())
          {
            this.grid1.Rows.Insert(this.grid1.RowsCount);
            popMenuController.AddEmptyCells(new SourceGrid.Range(this.grid1.RowsCount - 1, 0, this.grid1.RowsCount - 1, this.grid1.ColumnsCount - 1));
          }

          pos = new SourceGrid.Position(this.grid1.RowsCount - 1, 0);
        }
      }

      if (pos.Row >= 0 && pos.Column >= 0)
      {
        CellDragObject obj = (CellDragObject)e.Data.GetData(typeof(CellDragObject));
        if (obj != null)
        {
          // Dropping a cell back onto its own position changes nothing and reports no effect.
          if (pos != obj.Pos)
          {
            // Values are swapped, so moving a parameter onto an empty cell leaves that empty value
            // at the origin, and moving it onto another parameter exchanges the two.
            object tmp = this.grid1[pos].Value;
            this.grid1[pos].Value = obj.Grid[obj.Pos].Value;
            obj.Grid[obj.Pos].Value = tmp;
            popupmenu_cellsChanged();
          }
          else
          {
            e.Effect = DragDropEffects.None;
          }
        }
        else
        {
          // Any payload that is not a grid cell is read as a list row. The target's previous
          // parameter is overwritten, and popupmenu_cellsChanged then lists it again because it is
          // no longer on the grid.
          DataListDragObject data = (DataListDragObject)e.Data.GetData(typeof(DataListDragObject));
          this.grid1[pos].Value = new CellObj(data.ResObj);
          popupmenu_cellsChanged();
        }
      }
      else
      {
        e.Effect = DragDropEffects.None;
      }

      // The highlight is cleared on every path, including rejected drops.
      dragPos = SourceGrid.Position.Empty;
      this.grid1.Refresh();
    }

    /// <summary>
    /// The hovered position is recomputed and the grid repainted on every drag movement.
    /// </summary>
    void grid1_DragOver(object sender, DragEventArgs e)
    {
      Point pt = this.grid1.PointToClient(new Point(e.X, e.Y));
      dragPos = grid1.PositionAtPoint(pt);
      this.grid1.Refresh();
    }

    void grid1_DragEnter(object sender, DragEventArgs e)
    {
      // Only grid cells and list rows are accepted; any other data leaves the effect at None,
      // which blocks the drop.
      if (e.Data.GetDataPresent(typeof(CellDragObject)) || e.Data.GetDataPresent(typeof(DataListDragObject)))
      {
        e.Effect = DragDropEffects.Move;
      }
    }

    /// <summary>
    /// Parameter dictionaries for the workbook, assigned in Init. ParamDict drives the list and the
    /// fallback layout, AllParamDict maps saved ids to aliases, and ReportParamsDict feeds
    /// HiddenParam.
    /// </summary>
    public SeldeRia.FiledProperty.GlobalResObjDict GlobalDict { get; set; }
    /// <summary>
    /// Loads the workbook's parameters and saved settings. When the settings XML differs from the
    /// default, it reads Binds, Hidden, Layout and ParamLayout, rebuilds grid1 from the saved
    /// layout and appends uncovered parameters. Otherwise, or when nothing was saved, it lays out
    /// every parameter in a single column.
    /// </summary>
    public void Init(Workbook Wb, AddinWebConnect addInStatus)
    {
      GlobalDict = ExcelAddin.GetWorkbookResObjects(Wb, addInStatus, false, true);

      string xmlContent = SeldeRia.Helper.ReportHelper.GetSettingsXml(Wb);

      workbook = Wb;

      // Width of the widest saved row, measured as the sum of its colspans.
      int maxColNum = 0;
      bool bGrid1Loaded = false;
      // Settings equal to the default XML skip all parsing and go straight to the single-column
      // fallback at the end of the method.
      if (xmlContent != Helper.ReportHelper.DefaultSettingsXml)
      {
          // Alias list for membership tests and an id-to-parameter map used to refresh names in
          // the saved layout; when two parameters share an Id, the later one wins.
          List<ResObject> listAllParams = GlobalDict.ParamDict.Values.ToList();
          List<string> allParamAlias = new List<string>();
          Dictionary<string,ResObject> allParamIds = new Dictionary<string,ResObject>();
          foreach (ResObject obj in listAllParams)
          {
              allParamAlias.Add(obj.Alias);
              allParamIds[obj.Id] = obj;
          }
        #region 设置参数
        XmlDocument doc = new XmlDocument();
        // A null XmlResolver stops the parser from resolving any external resource referenced by
        // the XML.
        doc.XmlResolver = null;
        doc.LoadXml(xmlContent);
        //bind
        XmlElement eleBinds = doc.SelectSingleNode("//Binds") as XmlElement;
        if (eleBinds != null)
        {
          // Each child element of Binds becomes a BindParam holding id, name, alias, bound cell
          // and visibility; text and other non-element nodes are skipped.
          XmlNode eleBind = eleBinds.FirstChild;
          List<BindParam> bps = new List<BindParam>();
          while (eleBind != null)
          {
            if (eleBind is XmlElement)
            {
                XmlElement eleBindItem = eleBind as XmlElement;
                BindParam bp = new BindParam();
                bp.Id = eleBindItem.GetAttribute("id");
                bp.Name = eleBindItem.GetAttribute("name");
                bp.Alias = eleBindItem.GetAttribute("alias");
                // Searches every collection in AllParamDict for an item with the saved id; when
                // one exists, its current alias replaces the saved alias. The query is lazy, so
                // Count and First each evaluate it again.
                var paramObj = GlobalDict.AllParamDict.Values.Select(t => t.Where(f => f.id == bp.Id)).Where(t => t.Count()>0);
                if (paramObj != null && paramObj.Count() > 0 && paramObj.First().Count() > 0)
                {
                    string paramToAlias = paramObj.First().First().alias;
                    bp.Alias = paramToAlias;
                }
                // A binding with no alias falls back to its name.
                if (String.IsNullOrEmpty(bp.Alias))
                {
                    bp.Alias = bp.Name;
                }
                bp.Cell = eleBindItem.GetAttribute("cell");
                // Only the exact text "false" hides a binding; a missing attribute or any other
                // value counts as visible.
                if (eleBindItem.GetAttribute("visible") == "false")
                    bp.Visible = false;
                else
                    bp.Visible = true;
                // The prefix-stripped alias is used only for the membership test, while bp.Alias
                // keeps the full text; for example "BizViewOutField_a_b" is tested as "b".
                var alias = bp.Alias;
                if (alias.StartsWith("BIZATTR"))
                {
                    var arr = Regex.Split(alias, "_", RegexOptions.IgnoreCase);
                    alias = arr[arr.Length - 1];
                }
                if(alias.StartsWith("BizViewOutField"))
                {
                    var arr = Regex.Split(alias, "_", RegexOptions.IgnoreCase);
                    alias = arr[arr.Length - 1];
                }
                // Bindings whose alias is no longer a current parameter are dropped.
                if (allParamAlias.Contains(alias))
                {
                    bps.Add(bp);
                }
            }
            eleBind = eleBind.NextSibling;
          }
          // When no binding survives, BindParams keeps its previous value, which is null for a new
          // form.
          if (bps.Count > 0)
            BindParams = bps.ToArray();
        }

        // The Hidden element holds a JSON array of parameter ids.
        XmlElement eleHidden = doc.SelectSingleNode("//Hidden") as XmlElement;
        //已经设置过的参数
        Dictionary<string, string> hadSetAlias = new Dictionary<string, string>();
        // hadSetAlias marks aliases the saved settings already account for (hidden or bound).
        // allBindAlias and newAddedParams then collect the parameters they do not cover.
        Dictionary<string, ResObject> allBindAlias = new Dictionary<string, ResObject>();
        List<ResObject> newAddedParams = new List<ResObject>();
        // Empty aliases are filled with the parameter name on the shared ResObject instances, so
        // GlobalDict sees the change too; appending to allParamAlias again only adds duplicates,
        // which Contains tolerates.
        foreach (ResObject obj in listAllParams)
        {
            if (string.IsNullOrEmpty(obj.Alias))
            {
                obj.Alias = obj.Name;
            }
            allParamAlias.Add(obj.Alias);
        }
        if (eleHidden != null)
        {
            string strJson = eleHidden.ChildNodes[0].Value;
            string[] paramIds = JsonConvert.DeserializeObject<string[]>(strJson);
            foreach (string pid in paramIds)
            {
                // The default lookup key is the text after the last '.', for example "a.b.c" gives
                // "c"; a parameter with the full id in AllParamDict supplies its alias instead.
                var temp = pid.Split(new char[] { '.' });
                var id = temp[temp.Length - 1];
                var ps = GlobalDict.AllParamDict.Values.Select(t => t.Where(f => f.id == pid)).Where(t => t.Count() > 0);
                if (ps != null && ps.Count() > 0 && ps.First().Count() > 0)
                {
                    id = ps.First().First().alias;
                }
                if (allParamAlias.Contains(id))
                {
                    hadSetAlias[id] = pid;
                }
            }
        }
        // Every surviving binding counts as set; removing the entry before assigning has the same
        // result as overwriting it with the alias.
        if (BindParams != null)
        {
            foreach (var item in BindParams)
            {
                if (hadSetAlias.ContainsKey(item.Alias))
                {
                    hadSetAlias.Remove(item.Alias);
                }
                hadSetAlias[item.Alias] = item.Alias;
            }
        }
        // A parameter is new when its alias is neither hidden nor bound in the saved settings;
        // these are the candidates to append to the layout.
        foreach (var item in GlobalDict.ParamDict)
        {
            if (!hadSetAlias.ContainsKey(item.Value.Alias))
            {
                allBindAlias[item.Key] = item.Value;
                newAddedParams.Add(item.Value);
            }
        }
        // Number of saved layout rows kept after filtering; nonzero means a saved layout exists.
        int layoutRowCount = 0;
        XmlElement eleLayout = doc.SelectSingleNode("//Layout") as XmlElement;
        if (eleLayout != null)
        {
          // The first child of Layout holds the JSON, as CDATA or plain text; any other node type
          // fails the cast.
          XmlNode eleStyle = eleLayout.FirstChild;
          string jsonStyle;
          if (eleStyle is XmlCDataSection)
            jsonStyle = ((XmlCDataSection)eleStyle).Value;
          else
            jsonStyle = ((XmlText)eleStyle).Value;
          CellJsonObj[][] cells = JsonConvert.DeserializeObject<CellJsonObj[][]>(jsonStyle);

          // Names and aliases of saved cells are refreshed from the current parameters by id, so
          // the layout reflects the current values.
          for (int i = 0; i < cells.Length; i++)
          {
              for (int j = 0; j < cells[i].Length; j++)
              {
                  if (allParamIds.ContainsKey(cells[i][j].id))
                  {
                      ResObject obj = allParamIds[cells[i][j].id];
                      cells[i][j].name = obj.Name;
                      cells[i][j].alias = obj.Alias;
                  }
              }
          }

          // Filtering pass. A saved cell is kept when its alias is current or its id ends in
          // "EMPTY", or when its id belongs to a new parameter, in which case it takes that alias.
          // Otherwise it becomes a blank CellJsonObj.
          List<CellJsonObj[]> cellsJsonList = new List<CellJsonObj[]>();
          List<CellJsonObj> cellsJsonSetNames = new List<CellJsonObj>();
          for (int i = 0; i < cells.Length; i++)
          {
              List<CellJsonObj> cellJsonList = new List<CellJsonObj>();
              for (int j = 0; j < cells[i].Length; j++)
              {
                  CellJsonObj source = cells[i][j];
                  var arr = source.id.Split(new char[] { '.' });
                  CellJsonObj cell = new CellJsonObj();
                  if (allParamAlias.Contains(source.alias) || arr[arr.Length - 1] == "EMPTY")
                  {
                      cell = source;
                  }
                  else
                  {
                      var resp = newAddedParams.Where(t => t.Id == source.id);
                      if (resp.Count() > 0)
                      {
                          cell = source;
                          cell.alias = resp.ElementAt(0).Alias;
                      }
                  }
                  // A cell repeating the id or alias of an earlier non-EMPTY cell that has an
                  // alias is blanked, so each parameter appears at most once; rows left with no
                  // cells are dropped.
                  if (cellsJsonSetNames.Exists(t => t.id != "EMPTY" && !string.IsNullOrEmpty(t.alias) && (t.id == source.id || t.alias == source.alias)))
                  {
                      cell = new CellJsonObj();
                  }
                  cellJsonList.Add(cell);
                  cellsJsonSetNames.Add(cell);
              }
              if (cellJsonList.Count > 0)
              {
                  cellsJsonList.Add(cellJsonList.ToArray());
              }
          }
          cells = cellsJsonList.ToArray();
          layoutRowCount = cells.Length;
          bGrid1Loaded = true;

          // Colspans per row decide the column count; for example rows with colspans [2,0,1] and
          // [1,1] sum to 3 and 2, so the grid gets 3 columns.
          for (int i = 0; i < cells.Length; i++)
          {
              int rowColNum = 0;
              for (int j = 0; j < cells[i].Length; j++)
              {
                  rowColNum = rowColNum + cells[i][j].colspan;
              }
              if (maxColNum < rowColNum)
              {
                  maxColNum = rowColNum;
              }
          }
          grid1.RowsCount = cells.Length;
          grid1.ColumnsCount = maxColNum;
          Dictionary<string, object> addedParams = new Dictionary<string, object>();
          for (int i = 0; i < cells.Length; i++)
          {
              int col = 0;
              // j walks the saved cells while col advances by each colspan. An entry with colspan
              // 0 is covered by the span before it and creates no cell; for example [2,0,1] puts
              // cells at columns 0 and 2.
              for (int j = 0; j < cells[i].Length; col += cells[i][j].colspan, j++)
              {
                  if (cells[i][j].colspan > 0)
                  {
                      grid1[i, col] = CellObj.CreateCell(cells[i][j]);
                      if (cells[i][j].id != "EMPTY")
                      {
                          // A cell whose alias is not current stays a parameter cell only if its
                          // id belongs to an uncovered parameter; otherwise it becomes an empty
                          // cell.
                          if (!allParamAlias.Contains(cells[i][j].alias))
                          {
                              var allBindRep = allBindAlias.Where(t => t.Value.Id == cells[i][j].id);
                              if (allBindRep.Count() > 0)
                              {
                                  if (!addedParams.ContainsKey(cells[i][j].alias))
                                  {
                                      addedParams.Add(cells[i][j].alias, null);
                                  }
                                  grid1[i, col] = CellObj.CreateCell(new CellObj { id = cells[i][j].id, alias = cells[i][j].alias, name = cells[i][j].name });
                              }
                              else
                              {
                                  grid1[i, col] = CellObj.CreateCell(new CellObj());
                              }
                          }
                          else
                          {
                              // addedParams records which aliases are already placed, so the
                              // append step after layout does not place them a second time.
                              if (!addedParams.ContainsKey(cells[i][j].alias))
                              {
                                  addedParams.Add(cells[i][j].alias, null);
                              }

                              foreach (var pair in GlobalDict.ParamDict)
                              {
                                  if (pair.Value.Alias == cells[i][j].alias)
                                  {
                                      (grid1[i, col].Value as CellObj).alias = pair.Value.Alias;
                                  }
                              }
                          }
                      }

                      // A span that cannot be applied, for example one reaching past the grid
                      // edge, is ignored and the cell stays one column wide.
                      try
                      {
                          grid1[i, col].ColumnSpan = cells[i][j].colspan;
                      }
                      catch (Exception)
                      {
                      }

                      // A saved width is the total for the whole span and is split evenly by
                      // integer division; for example "200" over colspan 3 sets 66 per column. The
                      // original string is kept in the cell Tag, which buttonOK_Click uses to
                      // decide whether to save a width.
                      if (!string.IsNullOrEmpty(cells[i][j].width))
                      {
                          int w = 0;
                          if (int.TryParse(cells[i][j].width, out w))
                          {
                              int span = Math.Max(1, cells[i][j].colspan);
                              int width = w / span;
                              if (width > 0)
                              {
                                  for (int k = 0; k < span; k++)
                                  {
                                      grid1.Columns[j + k].Width = width;
                                  }
                                  grid1[i, col].Tag = cells[i][j].width;
                              }
                          }
                      }
                      var cellitem = grid1[i, col];
                      // Only "center" and "right" change the view; "left" or any other value keeps
                      // the default alignment. Cell.Default is cloned first because that view
                      // instance is shared by every cell that uses it.
                      if (!string.IsNullOrEmpty(cells[i][j].align))
                      {

                          switch (cells[i][j].align)
                          {
                              case "center": 
                                  if (cellitem.View == SourceGrid.Cells.Views.Cell.Default)
                                      cellitem.View = (SourceGrid.Cells.Views.IView)SourceGrid.Cells.Views.Cell.Default.Clone();
                                  cellitem.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                                  break;
                              case "right": 
                                  if (cellitem.View == SourceGrid.Cells.Views.Cell.Default)
                                      cellitem.View = (SourceGrid.Cells.Views.IView)SourceGrid.Cells.Views.Cell.Default.Clone();
                                  cellitem.View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleRight;
                                  break;
                          }
                      }
                  }
              }
          }

          // After layout, newAddedParams becomes the uncovered parameters that the saved layout
          // did not place.
          newAddedParams = new List<ResObject>();
          foreach (ResObject it in allBindAlias.Values)
          {
              if (!addedParams.ContainsKey(it.Alias))
              {
                  newAddedParams.Add(it);
              }
          }
        }
        // Uncovered parameters are appended only when the settings name hidden or bound parameters
        // or contain layout rows; otherwise the loaded layout is discarded in favour of the
        // single-column fallback.
        if (hadSetAlias.Count != 0 || layoutRowCount != 0)
        {
          addNewAddedParams(newAddedParams);
        }
        else
        {
          bGrid1Loaded = false;
        }
        // Fallback layout: one column and one row per parameter, in ParamDict order.
        if (!bGrid1Loaded)
        {
          grid1.ColumnsCount = 1;
          grid1.RowsCount = GlobalDict.ParamDict.Count;
          int row = 0;
          foreach (ResObject obj in GlobalDict.ParamDict.Values)
          {
              grid1[row++, 0] = CellObj.CreateCell(new CellObj(obj));
          }
          bGrid1Loaded = true;
        }
        // The list is rebuilt only after the grid is final, because it shows exactly the
        // parameters missing from the grid.
        popupmenu_cellsChanged();
        // Alignment defaults to left; ParamLayout's align attribute can change it, and unknown
        // values keep left.
        rbtnAlignLeft.Checked = true;
        XmlElement layout = doc.SelectSingleNode("//ParamLayout") as XmlElement;
        if (layout != null)
        {
          string align = layout.GetAttribute("align");
          switch (align)
          {
            case "left":
              rbtnAlignLeft.Checked = true;
              break;
            case "center":
              rbtnAlignCenter.Checked = true;
              break;
            case "right":
              rbtnAlignRight.Checked = true;
              break;
          }
        }
        #endregion
      }
      
      // This fallback covers settings equal to the default XML; on that path the alignment radio
      // buttons are left as they are.
      if (!bGrid1Loaded)
      {
          grid1.ColumnsCount = 1;
          grid1.RowsCount = GlobalDict.ParamDict.Count;
          int row = 0;
          foreach (ResObject obj in GlobalDict.ParamDict.Values)
          {
              grid1[row++, 0] = CellObj.CreateCell(new CellObj(obj));
          }
      }

    }

    /// <summary>
    /// Appends parameters after the last occupied cell in row-major order, adding rows as needed.
    /// When the grid has no occupied cell, it writes them from row 0 down column 0 instead.
    /// </summary>
    private void addNewAddedParams(List<ResObject> newAddedParams)
    {
      if (newAddedParams.Count > 0)
      {

          SourceGrid.Cells.ICell lastParamTemp = null;

          // The scan runs from the bottom-right corner backwards and stops at the first cell with
          // a non-EMPTY id. The inner break leaves only the column loop, so the check after it
          // ends the row loop.
          for (int row = grid1.RowsCount - 1; row >= 0; row--)
          {
          for (int col = grid1.ColumnsCount - 1; col >= 0; col--)
          {
              SourceGrid.Cells.ICell cell = grid1[row, col];
              if (cell != null)
              {
              // Spanned cells are considered only at their origin.
              if (cell.ColumnSpan <= 1 || (cell.Row.Index == row && cell.Column.Index == col))
              {
                    CellObj obj = cell.Value as CellObj;
                    if (obj.IsParam && obj.alias == newAddedParams[0].Alias)
                    {
                      lastParamTemp = cell;
                    }
                    if (obj != null && !String.IsNullOrEmpty(obj.id) && obj.id != "EMPTY")
                    {
                      lastParamTemp = cell;
                      break;
                    }
              }   
              }
          }
            if (lastParamTemp != null)
              break;
          }

          // Starts as the total number of grid slots; after the subtraction below it is the number
          // of slots after the last parameter.
          int cells = grid1.ColumnsCount * grid1.RowsCount;

          if (lastParamTemp != null)
          {
              // Free slots are the grid total minus (row × columns + column + span) of that cell.
              // Example: a 4×3 grid whose last parameter sits at row 1, column 2, span 1 gives 12
              // − (1×3 + 2 + 1) = 6 free slots.
              cells -= lastParamTemp.Row.Index * grid1.ColumnsCount + lastParamTemp.Column.Index + lastParamTemp.ColumnSpan;
          }
          // Guards the division below against a zero column count.
          if (grid1.ColumnsCount == 0)
            grid1.ColumnsCount = 1;
          // Rows still needed, rounded up by the loop. For example 6 free slots, 3 columns and 8
          // new parameters give (8 − 6) / 3 ≈ 0.67, so one row is added; a negative value adds
          // none.
          double RowCount = Convert.ToDouble (newAddedParams.Count - cells)/ grid1.ColumnsCount;

          for (int i = 0; i < Math.Ceiling(RowCount); i++)
          {
              grid1.Rows.Insert(grid1.RowsCount);
              popMenuController.AddEmptyCells(new SourceGrid.Range(grid1.RowsCount - 1, 0, grid1.RowsCount - 1, grid1.Columns.Count - 1));
          }

          // Fills row by row from the last parameter's row, skipping columns up to the end of its
          // span and overwriting whatever sits in the slots after it. Once current reaches the
          // count, each inner loop breaks at once.
          int current = 0;
          if (lastParamTemp != null)
          {
              for (int i = lastParamTemp.Row.Index; i < grid1.RowsCount; i++)
              {
                  for (int j = 0; j < grid1.ColumnsCount; j++)
                  {
                      if (current >= newAddedParams.Count)
                      {
                        break;
                      }
                      if (i == lastParamTemp.Row.Index && j < lastParamTemp.Column.Index + lastParamTemp.ColumnSpan)
                          continue;
                      grid1[i, j] = CellObj.CreateCell(new CellObj(newAddedParams[current]));
                      current++;
                  }
              }
          }
          else
          {
              // Without any occupied cell, parameters go into column 0 starting at row 0,
              // overwriting existing cells and growing the grid one row at a time when needed.
              for (int i = 0; i < newAddedParams.Count; i++)
              {
                  if(grid1.RowsCount < i + 1)
                    grid1.RowsCount = grid1.RowsCount + 1;
                  grid1[i, 0] = CellObj.CreateCell(new CellObj(newAddedParams[i]));
              }
          }
      }
    }

    /// <summary>
    /// Created and read from the workbook on the first OK press, and kept for later ones.
    /// </summary>
    public PageConfig PageConfig { get; protected set; }

    /// <summary>
    /// One handler serves every toolbar button; it dispatches by sender identity to the PopupMenu
    /// command, which acts on grid1's current selection.
    /// </summary>
    private void toolstrip_Click(object sender, EventArgs e)
    {
      if (sender == toolStripButtonMerge)
      {
        popMenuController.Merge(null, null);
      }
      else if (sender == toolStripButtonSplit)
      {
        popMenuController.Split(null, null);
      }
      else if (sender == toolStripButtonInsertRow)
      {
        popMenuController.InsertRow(null, null);
      }
      else if (sender == toolStripButtonDeleteRow)
      {
        popMenuController.RemoveRow(null, null);
      }
      else if (sender == toolStripButtonInsertCol)
      {
        popMenuController.InsertCol(null, null);
      }
      else if (sender == toolStripButtonDeleteCol)
      {
        popMenuController.RemoveCol(null, null);
      }
      else if (sender == toolStripButtonAlignLeft)
      {
        popMenuController.AlignLeft(null, null);
      }
      else if (sender == toolStripButtonAlignCenter)
      {
        popMenuController.AlignCenter(null, null);
      }
      else if (sender == toolStripButtonAlignRight)
      {
        popMenuController.AlignRight(null, null);
      }
      else if (sender == toolStripButtonClear)
      {
        popMenuController.Clear(null, null);
      }
    }

    /// <summary>
    /// Pressing the left button and moving over the first two list columns starts dragging that
    /// row's parameter; DoDragDrop does not return until the drag ends.
    /// </summary>
    private void dataGridView1_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left && e.RowIndex >= 0 && e.ColumnIndex <= 1)
      {
        DoDragDrop(new DataListDragObject(dataGridView1.Rows[e.RowIndex].Tag as ResObject), DragDropEffects.Move);
      }
    }

    /// <summary>
    /// The public result properties below are written by buttonOK_Click, and BindParams also by
    /// Init; ParamLayoutAlign stays unset unless an alignment radio button is checked.
    /// </summary>
    public CellJsonObj[][] ParamLayout { get; private set; }

    public ResObject[] HiddenParam { get; private set; }

    public BindParam[] BindParams { get; private set; }

    public string ParamLayoutAlign { get; set; }

    /// <summary>
    /// Sets the OK result first and then serialises the form's state into the public result
    /// properties.
    /// </summary>
    private void buttonOK_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.OK;

      List<CellJsonObj[]> layout = new List<CellJsonObj[]>();
      // Every row gets ColumnsCount entries. Null positions and positions covered by a span become
      // colspan 0 placeholders, matching the column stepping in Init; for example a 2-column span
      // at column 0 of a 3-column row gives colspans [2,0,1].
      for (int i = 0; i < grid1.RowsCount; i++)
      {
        CellJsonObj[] rowCells = new CellJsonObj[grid1.ColumnsCount];
        layout.Add(rowCells);
        for (int j = 0; j < grid1.ColumnsCount; j++)
        {
          SourceGrid.Cells.ICell cell = grid1[i, j];
          if (cell == null)
          {
            rowCells[j] = new CellJsonObj { colspan = 0 };
            continue;
          }
          if (cell.RowSpan > 1 || cell.ColumnSpan > 1)
          {
            if (cell.Row.Index != i || cell.Column.Index != j)
            {
              rowCells[j] = new CellJsonObj { colspan = 0 };
              continue;
            }
          }

          // A cell whose value is not a CellObj is saved as a blank CellObj.
          CellObj obj = cell.Value as CellObj ?? new CellObj();
          rowCells[j] = new CellJsonObj(obj) { colspan = cell.ColumnSpan };
          // The saved name becomes the ParamDict key of the first parameter with the same Name; if
          // none matches, the cell's own name is kept.
          foreach (var pair in GlobalDict.ParamDict)
          {
            if (pair.Value.Name == obj.name)
            {
              rowCells[j].name = pair.Key;
              break;
            }
          }

          // A width is written only for cells with a Tag, set by SetColWidth or loaded from
          // settings, and it sums the spanned columns; for example a span of two 66-pixel columns
          // gives "132".
          if (cell.Tag != null)
          {
            int width = cell.Column.Width;
            for (int k = 1; k < cell.ColumnSpan; k++)
            {
              width += grid1.Columns[j + k].Width;
            }
            rowCells[j].width = width.ToString();
          }

          // Alignments other than these three leave align unset.
          switch (cell.View.TextAlignment)
          {
            case DevAge.Drawing.ContentAlignment.MiddleLeft:
              rowCells[j].align = "left";
              break;
            case DevAge.Drawing.ContentAlignment.MiddleCenter:
              rowCells[j].align = "center";
              break;
            case DevAge.Drawing.ContentAlignment.MiddleRight:
              rowCells[j].align = "right";
              break;
          }
        }
      }
      ParamLayout = layout.ToArray();

      // Each list row without a bound cell hides every ReportParamsDict entry with that alias,
      // across all reports. Parameters on the grid are not in the list, so they are never hidden.
      List<ResObject> hiddenParams = new List<ResObject>();
      foreach (DataGridViewRow r in dataGridView1.Rows)
      {
        ResObject item = r.Tag as ResObject;
        if (r.Cells[2].Value == null || r.Cells[2].Value.ToString() == "")
        {
          hiddenParams.AddRange(GlobalDict.ReportParamsDict.Values.SelectMany(s => s).Where(s => s.Alias == item.Alias));
        }
      }
      HiddenParam = hiddenParams.ToArray();

      if (this.PageConfig == null)
      {
        this.PageConfig = new PageConfig();
        this.PageConfig.Read(workbook);
      }

      // One BindParam per list row that has a bound cell; an empty result stores null, matching
      // Init's "no bindings" state.
      List<BindParam> bindParams = new List<BindParam>();
      foreach (DataGridViewRow r in dataGridView1.Rows)
      {
        ResObject obj = r.Tag as ResObject;
        if (r.Cells[2].Value != null && r.Cells[2].Value.ToString() != "")
        {
          BindParam bp = new BindParam();
          bp.Id = obj.Id;
          bp.Name = obj.Name;
          bp.Alias = obj.Alias;
          bp.Cell = r.Cells[2].Value.ToString();
          bp.Visible = (bool)r.Cells[4].Value;
          bindParams.Add(bp);
        }
      }
      if (bindParams.Count > 0)
        BindParams = bindParams.ToArray();
      else
        BindParams = null;

      // The radio buttons are exclusive, so at most one branch applies; with none checked the
      // previous value is kept.
      if (rbtnAlignLeft.Checked)
        ParamLayoutAlign = "left";
      if (rbtnAlignCenter.Checked)
        ParamLayoutAlign = "center";
      if (rbtnAlignRight.Checked)
        ParamLayoutAlign = "right";
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// Runs on a worker thread: it waits 200 ms and then hides the form through Invoke on the UI
    /// thread, so the handler that started it has already opened the modal cell picker when the
    /// form disappears.
    /// </summary>
    private void HideLazy()
    {
      Thread.Sleep(200);
      if (InvokeRequired)
        Invoke(new HideInvoke(Hide));
      else
        Hide();
    }

    /// <summary>
    /// Column 3 toggles between binding and unbinding based on the button Tag; column 4 toggles
    /// visibility and may start a binding. The list is read-only, so both cell kinds change only
    /// through this code.
    /// </summary>
    private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      if (e.ColumnIndex == 3 && e.RowIndex >= 0)
      {
        DataGridViewButtonCell button = (DataGridViewButtonCell)dataGridView1.Rows[e.RowIndex].Cells[3];
        if (button.Tag == null)
        {
          // The form hides itself while ParamBindForm is open, and Show restores it afterwards on
          // every path of this branch.
          new Thread(new ThreadStart(HideLazy)).Start();
          string cell = selectCell(new List<string>());
          // After a cell is picked, the row becomes bound and visible. If another visible row
          // shares the same cell text, the user picks which row displays it: DisplayCurrent
          // unchecks the others, DisplayExist unchecks this row, and cancelling undoes the new
          // binding.
          if (!string.IsNullOrEmpty(cell))
          {
            DataGridViewCheckBoxCell check = (DataGridViewCheckBoxCell)dataGridView1.Rows[e.RowIndex].Cells[4];
            check.Value = true;
            dataGridView1.Rows[e.RowIndex].Cells[2].Value = cell;
            button.Value = SeldaRa.ExcelAddin_Cancel;
            button.Tag = "1";
            string hadBindName = "";
            string selectedName = dataGridView1.Rows[e.RowIndex].Cells[0].Value.ToString();
            if (CheckSameBinding(out hadBindName, selectedName))
            {
              ParamLayoutChooseDisplayForm chooseForm = new ParamLayoutChooseDisplayForm(hadBindName, selectedName, cell);
              if (chooseForm.ShowDialog() == DialogResult.OK && chooseForm.ChooseItem != ParamLayoutChooseDisplayForm.DisplayChoose.Cancel)
              {
                if (chooseForm.ChooseItem == ParamLayoutChooseDisplayForm.DisplayChoose.DisplayCurrent)
                {
                  // ReleaseSameBindingDisplay unchecks every visible row with that cell, this row
                  // included, so the check box is set again right after.
                  ReleaseSameBindingDisplay(cell);
                  check.Value = true;
                }
                else if (chooseForm.ChooseItem == ParamLayoutChooseDisplayForm.DisplayChoose.DisplayExist)
                {
                  check.Value = false;
                }
              }
              else
              {
                check.Value = false;
                dataGridView1.Rows[e.RowIndex].Cells[2].Value = "";
                button.Value = SeldaRa.ParamLayoutForm_Bind;
                button.Tag = null;
              }
            }
          }
          Show();
        }
        else
        {
          // A tagged button means the row is bound, so the click unbinds it: the cell text, the
          // caption, the Tag and the visible flag are all reset.
          dataGridView1.Rows[e.RowIndex].Cells[2].Value = "";
          button.Value = SeldaRa.ParamLayoutForm_Bind;
          button.Tag = null;
          DataGridViewCheckBoxCell check = (DataGridViewCheckBoxCell)dataGridView1.Rows[e.RowIndex].Cells[4];
          check.Value = false;
        }
      }
      else if (e.ColumnIndex == 4 && e.RowIndex >= 0)
      {
        // The check box is flipped in code because the read-only list does not toggle it. If the
        // new state leaves two visible rows on the same cell, it is unchecked again and a message
        // is shown.
        DataGridViewCheckBoxCell check = (DataGridViewCheckBoxCell)dataGridView1.Rows[e.RowIndex].Cells[4];
        bool wasChecked = check.Value != null && (bool)check.Value;
        check.Value = !wasChecked;
        string hadBindName = "";
        string selectedName = dataGridView1.Rows[e.RowIndex].Cells[0].Value.ToString();
        if (CheckSameBinding(out hadBindName, selectedName))
        {
          check.Value = false;
          MessageBox.Show(SeldaRa.ParamLayoutForm_Bind_SameCell);
          return;
        }
        // Checking an unbound row opens the cell picker, and picking nothing unchecks it again.
        // Checking a bound row only changes its visibility.
        if (!wasChecked)
        {
          DataGridViewButtonCell button = (DataGridViewButtonCell)dataGridView1.Rows[e.RowIndex].Cells[3];
          if (button.Tag == null)
          {
            new Thread(new ThreadStart(HideLazy)).Start();
            string cell = selectCell(new List<string>());
            if (!string.IsNullOrEmpty(cell))
            {
              dataGridView1.Rows[e.RowIndex].Cells[2].Value = cell;
              button.Value = SeldaRa.ExcelAddin_Cancel;
              button.Tag = "1";
              if (CheckSameBinding(out hadBindName, selectedName))
              {
                ParamLayoutChooseDisplayForm chooseForm = new ParamLayoutChooseDisplayForm(hadBindName, selectedName, cell);
                if (chooseForm.ShowDialog() == DialogResult.OK && chooseForm.ChooseItem != ParamLayoutChooseDisplayForm.DisplayChoose.Cancel)
                {
                  if (chooseForm.ChooseItem == ParamLayoutChooseDisplayForm.DisplayChoose.DisplayCurrent)
                  {
                    ReleaseSameBindingDisplay(cell);
                    check.Value = true;
                  }
                  else if (chooseForm.ChooseItem == ParamLayoutChooseDisplayForm.DisplayChoose.DisplayExist)
                  {
                    check.Value = false;
                  }
                }
                else
                {
                  check.Value = false;
                  dataGridView1.Rows[e.RowIndex].Cells[2].Value = "";
                  button.Value = SeldaRa.ParamLayoutForm_Bind;
                  button.Tag = null;
                }
              }
            }
            else
            {
              check.Value = false;
            }
            Show();
          }
        }
      }
    }

    /// <summary>
    /// Counts visible bound rows per exact cell text and returns true as soon as one text occurs
    /// twice. hadBindName ends up holding the name of the last visible bound row, other than
    /// selectedName, visited before returning. Visibility is compared to "true" ignoring case,
    /// because bool.ToString yields "True".
    /// </summary>
    private bool CheckSameBinding(out string hadBindName, string selectedName)
    {
      hadBindName = "";
      Dictionary<string, int> bindCounts = new Dictionary<string, int>();
      for (int i = 0; i < dataGridView1.Rows.Count; i++)
      {
        DataGridViewRow r = dataGridView1.Rows[i];
        string cell = r.Cells[2].Value as string;
        string visible = r.Cells[4].Value.ToString();
        if (string.IsNullOrEmpty(cell) || visible.ToLower() != "true")
          continue;

        string name = r.Cells[0].Value as string;
        if (selectedName != name)
          hadBindName = name;

        if (bindCounts.ContainsKey(cell))
        {
          if (++bindCounts[cell] > 1)
            return true;
        }
        else
        {
          bindCounts.Add(cell, 1);
        }
      }
      return false;
    }

    /// <summary>
    /// Unchecks every visible row whose cell text equals needRemoveValue, the caller's own row
    /// included; an empty value changes nothing.
    /// </summary>
    private void ReleaseSameBindingDisplay(string needRemoveValue)
    {
      if (string.IsNullOrEmpty(needRemoveValue))
        return;

      for (int i = 0; i < dataGridView1.Rows.Count; i++)
      {
        DataGridViewRow r = dataGridView1.Rows[i];
        string cell = r.Cells[2].Value as string;
        string visible = r.Cells[4].Value.ToString();
        if (needRemoveValue == cell && visible.ToLower() == "true")
        {
          DataGridViewCheckBoxCell check = (DataGridViewCheckBoxCell)dataGridView1.Rows[i].Cells[4];
          check.Value = false;
        }
      }
    }

    /// <summary>
    /// Double-clicking the bound-cell column reopens the picker pre-filled with the current cells.
    /// Cancelling the picker returns the old text, so the row is re-saved unchanged; an empty
    /// result unbinds the row.
    /// </summary>
    private void dataGridView1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      if (e.ColumnIndex == 2 && e.RowIndex >= 0)
      {
        DataGridViewButtonCell button = (DataGridViewButtonCell)dataGridView1.Rows[e.RowIndex].Cells[3];
        object currentValue = dataGridView1.Rows[e.RowIndex].Cells[2].Value;
        // Bound text holds several "sheet!range" parts joined by '/'; for example "A!x/B!y" gives
        // ["A!x","B!y"].
        List<string> currentCells = currentValue == null ? new List<string>() : currentValue.ToString().Split(new char[] { '/' }).ToList();
        string cell = selectCell(currentCells);
        if (!string.IsNullOrEmpty(cell))
        {
          string oldCell = dataGridView1.Rows[e.RowIndex].Cells[2].Value == null ? "" : dataGridView1.Rows[e.RowIndex].Cells[2].Value.ToString();
          dataGridView1.Rows[e.RowIndex].Cells[2].Value = cell;
          DataGridViewCheckBoxCell check = (DataGridViewCheckBoxCell)dataGridView1.Rows[e.RowIndex].Cells[4];
          bool oldVisible = check.Value != null && (bool)check.Value;
          bool newlyBound = false;
          // A row counts as newly bound only when its button showed the Bind caption; only then
          // does it default to visible, and only then is the button restored if the conflict
          // dialog is cancelled.
          if (button.Value != null && button.Value.ToString() == SeldaRa.ParamLayoutForm_Bind)
          {
            check.Value = true;
            newlyBound = true;
          }
          button.Value = SeldaRa.ExcelAddin_Cancel;
          button.Tag = "1";
          string hadBindName = "";
          string selectedName = dataGridView1.Rows[e.RowIndex].Cells[0].Value.ToString();
          if (CheckSameBinding(out hadBindName, selectedName))
          {
            ParamLayoutChooseDisplayForm chooseForm = new ParamLayoutChooseDisplayForm(hadBindName, selectedName, cell);
            if (chooseForm.ShowDialog() == DialogResult.OK && chooseForm.ChooseItem != ParamLayoutChooseDisplayForm.DisplayChoose.Cancel)
            {
              if (chooseForm.ChooseItem == ParamLayoutChooseDisplayForm.DisplayChoose.DisplayCurrent)
              {
                ReleaseSameBindingDisplay(cell);
                check.Value = true;
              }
              else if (chooseForm.ChooseItem == ParamLayoutChooseDisplayForm.DisplayChoose.DisplayExist)
              {
                check.Value = false;
              }
            }
            else
            {
              // A cancelled conflict dialog restores the previous cell text and visibility.
              dataGridView1.Rows[e.RowIndex].Cells[2].Value = oldCell;
              check.Value = oldVisible;
              if (newlyBound)
              {
                button.Tag = null;
                button.Value = SeldaRa.ParamLayoutForm_Bind;
              }
            }
          }
        }
        else
        {
          dataGridView1.Rows[e.RowIndex].Cells[2].Value = "";
          button.Value = SeldaRa.ParamLayoutForm_Bind;
          button.Tag = null;
          DataGridViewCheckBoxCell check = (DataGridViewCheckBoxCell)dataGridView1.Rows[e.RowIndex].Cells[4];
          check.Value = false;
        }
        Show();
      }
    }

    /// <summary>
    /// Opens ParamSelectForm modally and ignores its result; nothing here reloads GlobalDict or the
    /// grids afterwards.
    /// </summary>
    private void buttonAddParam_Click(object sender, EventArgs e)
    {
      using (ParamSelectForm form = new ParamSelectForm())
      {
        form.ShowDialog();
      }
    }

    /// <summary>
    /// Sizes the toolbar from the form font: twice the font height, with images two pixels larger
    /// than it. Growing and shrinking the width by one pixel forces a layout pass with the new
    /// sizes.
    /// </summary>
    private void ParamLayoutForm_Shown(object sender, EventArgs e)
    {
      int fontHeight = FontHeight;
      toolStrip1.Height = fontHeight * 2;
      toolStrip1.ImageScalingSize = new Size(FontHeight + 2, FontHeight + 2);
      Width += 1;
      Width -= 1;
    }

    /// <summary>
    /// Turns "sheet!range" strings into the region map ParamBindForm edits, for example "S!A1"
    /// gives key "S" with ["A1"]. On OK it returns each region's key and first range joined by '/';
    /// on any other result it returns the input unchanged. The finally block shows the form again
    /// even if the picker throws.
    /// </summary>
    private string selectCell(List<string> cells)
    {
      try
      {
        new Thread(new ThreadStart(HideLazy)).Start();
        Dictionary<string, List<string>> regions = new Dictionary<string, List<string>>();
        foreach (string cell in cells)
        {
          if (string.IsNullOrEmpty(cell))
            continue;
          string[] parts = cell.Split(new char[] { '!' });
          regions.Add(parts[0], new List<string> { parts[1] });
        }

        ParamBindForm form = new ParamBindForm(regions);
        if (form.ShowDialog() == DialogResult.OK)
        {
          List<string> result = new List<string>();
          foreach (var region in form.Regions)
          {
            result.Add(region.Key + "!" + region.Value[0]);
          }
          return string.Join("/", result);
        }
        return string.Join("/", cells);
      }
      finally
      {
        Show();
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Standard designer disposal of the components container before the base form is disposed.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. The list's column order here (name, dataset, bindCell, operation, visible)
    /// sets the cell indexes 0–4 the handlers use, and ReadOnly is why check boxes are toggled in
    /// code.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamLayoutForm));
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      this.grid1 = new SourceGrid.Grid();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.toolStripButtonMerge = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonSplit = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonInsertRow = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonDeleteRow = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonInsertCol = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonDeleteCol = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonAlignLeft = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonAlignCenter = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonAlignRight = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonClear = new System.Windows.Forms.ToolStripButton();
      this.dataGridView1 = new System.Windows.Forms.DataGridView();
      this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColumnDataset = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.bindCell = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.operation = new System.Windows.Forms.DataGridViewButtonColumn();
      this.visible = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonAddParam = new System.Windows.Forms.Button();
      this.panel1 = new System.Windows.Forms.Panel();
      this.rbtnAlignRight = new System.Windows.Forms.RadioButton();
      this.rbtnAlignCenter = new System.Windows.Forms.RadioButton();
      this.rbtnAlignLeft = new System.Windows.Forms.RadioButton();
      this.label1 = new System.Windows.Forms.Label();
      this.toolStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
      this.panel1.SuspendLayout();
      this.SuspendLayout();

      resources.ApplyResources(this.grid1, "grid1");
      this.grid1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.grid1.DefaultWidth = 100;
      this.grid1.EnableSort = true;
      this.grid1.Name = "grid1";
      this.grid1.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
      this.grid1.SelectionMode = SourceGrid.GridSelectionMode.Cell;
      this.grid1.TabStop = true;
      this.grid1.ToolTipText = "";

      resources.ApplyResources(this.toolStrip1, "toolStrip1");
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.toolStripButtonMerge,
        this.toolStripButtonSplit,
        this.toolStripButtonInsertRow,
        this.toolStripButtonDeleteRow,
        this.toolStripButtonInsertCol,
        this.toolStripButtonDeleteCol,
        this.toolStripSeparator1,
        this.toolStripButtonAlignLeft,
        this.toolStripButtonAlignCenter,
        this.toolStripButtonAlignRight,
        this.toolStripSeparator2,
        this.toolStripButtonClear});
      this.toolStrip1.Name = "toolStrip1";

      resources.ApplyResources(this.toolStripButtonMerge, "toolStripButtonMerge");
      this.toolStripButtonMerge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonMerge.Name = "toolStripButtonMerge";
      this.toolStripButtonMerge.Click += new System.EventHandler(this.toolstrip_Click);

      resources.ApplyResources(this.toolStripButtonSplit, "toolStripButtonSplit");
      this.toolStripButtonSplit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSplit.Name = "toolStripButtonSplit";
      this.toolStripButtonSplit.Click += new System.EventHandler(this.toolstrip_Click);

      resources.ApplyResources(this.toolStripButtonInsertRow, "toolStripButtonInsertRow");
      this.toolStripButtonInsertRow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonInsertRow.Name = "toolStripButtonInsertRow";
      this.toolStripButtonInsertRow.Click += new System.EventHandler(this.toolstrip_Click);

      resources.ApplyResources(this.toolStripButtonDeleteRow, "toolStripButtonDeleteRow");
      this.toolStripButtonDeleteRow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonDeleteRow.Name = "toolStripButtonDeleteRow";
      this.toolStripButtonDeleteRow.Click += new System.EventHandler(this.toolstrip_Click);

      resources.ApplyResources(this.toolStripButtonInsertCol, "toolStripButtonInsertCol");
      this.toolStripButtonInsertCol.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonInsertCol.Name = "toolStripButtonInsertCol";
      this.toolStripButtonInsertCol.Click += new System.EventHandler(this.toolstrip_Click);

      resources.ApplyResources(this.toolStripButtonDeleteCol, "toolStripButtonDeleteCol");
      this.toolStripButtonDeleteCol.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonDeleteCol.Name = "toolStripButtonDeleteCol";
      this.toolStripButtonDeleteCol.Click += new System.EventHandler(this.toolstrip_Click);

      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      this.toolStripSeparator1.Name = "toolStripSeparator1";

      resources.ApplyResources(this.toolStripButtonAlignLeft, "toolStripButtonAlignLeft");
      this.toolStripButtonAlignLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonAlignLeft.Name = "toolStripButtonAlignLeft";
      this.toolStripButtonAlignLeft.Click += new System.EventHandler(this.toolstrip_Click);

      resources.ApplyResources(this.toolStripButtonAlignCenter, "toolStripButtonAlignCenter");
      this.toolStripButtonAlignCenter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonAlignCenter.Name = "toolStripButtonAlignCenter";
      this.toolStripButtonAlignCenter.Click += new System.EventHandler(this.toolstrip_Click);

      resources.ApplyResources(this.toolStripButtonAlignRight, "toolStripButtonAlignRight");
      this.toolStripButtonAlignRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonAlignRight.Name = "toolStripButtonAlignRight";
      this.toolStripButtonAlignRight.Click += new System.EventHandler(this.toolstrip_Click);

      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      this.toolStripSeparator2.Name = "toolStripSeparator2";

      resources.ApplyResources(this.toolStripButtonClear, "toolStripButtonClear");
      this.toolStripButtonClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonClear.Name = "toolStripButtonClear";
      this.toolStripButtonClear.Click += new System.EventHandler(this.toolstrip_Click);

      resources.ApplyResources(this.dataGridView1, "dataGridView1");
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.AllowUserToDeleteRows = false;
      this.dataGridView1.AllowUserToResizeRows = false;
      this.dataGridView1.BackgroundColor = System.Drawing.Color.FromArgb(250, 250, 250);
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.ColumnName,
        this.ColumnDataset,
        this.bindCell,
        this.operation,
        this.visible});
      this.dataGridView1.GridColor = System.Drawing.Color.FromArgb(204, 204, 204);
      this.dataGridView1.MultiSelect = false;
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.ReadOnly = true;
      this.dataGridView1.RowHeadersVisible = false;
      this.dataGridView1.RowTemplate.Height = 23;
      this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellClick);
      this.dataGridView1.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseDoubleClick);
      this.dataGridView1.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseMove);

      resources.ApplyResources(this.ColumnName, "ColumnName");
      this.ColumnName.Name = "ColumnName";
      this.ColumnName.ReadOnly = true;

      this.ColumnDataset.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      this.ColumnDataset.DefaultCellStyle = dataGridViewCellStyle2;
      resources.ApplyResources(this.ColumnDataset, "ColumnDataset");
      this.ColumnDataset.Name = "ColumnDataset";
      this.ColumnDataset.ReadOnly = true;

      resources.ApplyResources(this.bindCell, "bindCell");
      this.bindCell.Name = "bindCell";
      this.bindCell.ReadOnly = true;

      resources.ApplyResources(this.operation, "operation");
      this.operation.Name = "operation";
      this.operation.ReadOnly = true;

      resources.ApplyResources(this.visible, "visible");
      this.visible.Name = "visible";
      this.visible.ReadOnly = true;

      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);

      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);

      resources.ApplyResources(this.buttonAddParam, "buttonAddParam");
      this.buttonAddParam.Name = "buttonAddParam";
      this.buttonAddParam.UseVisualStyleBackColor = true;
      this.buttonAddParam.Click += new System.EventHandler(this.buttonAddParam_Click);

      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Controls.Add(this.rbtnAlignRight);
      this.panel1.Controls.Add(this.rbtnAlignCenter);
      this.panel1.Controls.Add(this.rbtnAlignLeft);
      this.panel1.Controls.Add(this.label1);
      this.panel1.Name = "panel1";

      resources.ApplyResources(this.rbtnAlignRight, "rbtnAlignRight");
      this.rbtnAlignRight.Name = "rbtnAlignRight";
      this.rbtnAlignRight.TabStop = true;
      this.rbtnAlignRight.UseVisualStyleBackColor = true;

      resources.ApplyResources(this.rbtnAlignCenter, "rbtnAlignCenter");
      this.rbtnAlignCenter.Name = "rbtnAlignCenter";
      this.rbtnAlignCenter.TabStop = true;
      this.rbtnAlignCenter.UseVisualStyleBackColor = true;

      resources.ApplyResources(this.rbtnAlignLeft, "rbtnAlignLeft");
      this.rbtnAlignLeft.Name = "rbtnAlignLeft";
      this.rbtnAlignLeft.TabStop = true;
      this.rbtnAlignLeft.UseVisualStyleBackColor = true;

      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";

      this.AcceptButton = this.buttonOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.buttonAddParam);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.dataGridView1);
      this.Controls.Add(this.toolStrip1);
      this.Controls.Add(this.grid1);
      this.Name = "ParamLayoutForm";
      this.Shown += new System.EventHandler(this.ParamLayoutForm_Shown);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.ComponentModel.IContainer components = null;
    private SourceGrid.Grid grid1;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton toolStripButtonMerge;
    private System.Windows.Forms.ToolStripButton toolStripButtonSplit;
    private System.Windows.Forms.ToolStripButton toolStripButtonInsertRow;
    private System.Windows.Forms.ToolStripButton toolStripButtonDeleteRow;
    private System.Windows.Forms.ToolStripButton toolStripButtonInsertCol;
    private System.Windows.Forms.ToolStripButton toolStripButtonDeleteCol;
    private System.Windows.Forms.ToolStripButton toolStripButtonAlignLeft;
    private System.Windows.Forms.ToolStripButton toolStripButtonAlignCenter;
    private System.Windows.Forms.ToolStripButton toolStripButtonAlignRight;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton toolStripButtonClear;
    private System.Windows.Forms.DataGridView dataGridView1;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonAddParam;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.RadioButton rbtnAlignRight;
    private System.Windows.Forms.RadioButton rbtnAlignCenter;
    private System.Windows.Forms.RadioButton rbtnAlignLeft;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDataset;
    private System.Windows.Forms.DataGridViewTextBoxColumn bindCell;
    private System.Windows.Forms.DataGridViewButtonColumn operation;
    private System.Windows.Forms.DataGridViewCheckBoxColumn visible;

    public static NLog.Logger Log = NLog.LogManager.GetCurrentClassLogger();


    /// <summary>
    /// A parameter plus its binding. Cell holds one or more "sheet!range" parts joined by '/', and
    /// Visible says whether the bound cell displays the value; Init reads these from the Binds
    /// element, and buttonOK_Click produces them from the list.
    /// </summary>
    public class BindParam : ResObject
    {
      public string Cell { get; set; }
      public bool Visible { get; set; }
    }



    /// <summary>
    /// SourceGrid controller that edits the layout grid for both the right-click menu and the
    /// toolbar; Grid must be set before any command runs. Commands that can take parameters off the
    /// grid raise CellsChangedEvent, while inserts and alignment do not.
    /// </summary>
    public class PopupMenu : SourceGrid.Cells.Controllers.ControllerBase
    {
      public SourceGrid.Grid Grid { get; set; }
      private ContextMenuStrip menu = new ContextMenuStrip();

      public PopupMenu()
      {
        // The context menu offers merge, split, row and column insert and delete, and column
        // width; alignment and clear are reachable only from the toolbar.
        menu.Items.Add(SeldaRa.ParamLayoutForm_MergeCell, null, new EventHandler(Merge));
        menu.Items.Add(SeldaRa.ParamLayoutForm_SplitCell, null, new EventHandler(Split));
        menu.Items.Add(SeldaRa.ParamLayoutForm_InsertRow, null, new EventHandler(InsertRow));
        menu.Items.Add(SeldaRa.ParamLayoutForm_DeleteRow, null, new EventHandler(RemoveRow));
        menu.Items.Add(SeldaRa.ParamLayoutForm_InsertColumn, null, new EventHandler(InsertCol));
        menu.Items.Add(SeldaRa.ParamLayoutForm_DeleteColumn, null, new EventHandler(RemoveCol));
        menu.Items.Add(SeldaRa.ParamLayoutForm_SetColWidth, null, new EventHandler(SetColWidth));
      }

      /// <summary>
      /// Releasing the right button shows the menu at the pointer position within the grid.
      /// </summary>
      public override void OnMouseUp(SourceGrid.CellContext sender, MouseEventArgs e)
      {
        base.OnMouseUp(sender, e);

        if (e.Button == MouseButtons.Right)
        {
          menu.Show(sender.Grid, new Point(e.X, e.Y));
        }
      }

      /// <summary>
      /// Returns the cell only at its span origin, so each spanned cell is handled once; for
      /// example with a 2-column span at (0,0), GetCell(0,1) returns null, as does an empty
      /// position.
      /// </summary>
      public static SourceGrid.Cells.ICell GetCell(SourceGrid.Grid grid, int row, int col)
      {
        SourceGrid.Cells.ICell cell = grid[row, col];
        if (cell == null)
          return null;
        SourceGrid.Range range = cell.Range;
        SourceGrid.Position pos = range.Start;
        if (pos.Row != row || cell.Range.Start.Column != col)
          return null;

        return cell;
      }

      /// <summary>
      /// The dialog is pre-filled only when the selected origin cells share one saved width, with
      /// the first cell deciding. On OK the width is applied to every row of the selected columns,
      /// not only the selected rows, and split evenly across each cell's span. A value of 0 or less
      /// clears the saved width but leaves the current column widths.
      /// </summary>
      public void SetColWidth(object sender, EventArgs e)
      {
        SourceGrid.RangeRegion region = Grid.Selection.GetSelectionRegion();

        string maxWidth = null;
        bool first = true;
        foreach (SourceGrid.Range range in region)
        {
          for (int r = 0; r < range.RowsCount; r++)
          {
            for (int c = 0; c < range.ColumnsCount; c++)
            {
              var cell = GetCell(Grid, range.Start.Row + r, range.Start.Column + c);
              if (cell != null)
              {
                if (first)
                {
                  if (cell.Tag != null)
                    maxWidth = cell.Tag.ToString();
                  first = false;
                }
                else
                {
                  if (maxWidth == null)
                  {
                    if (cell.Tag == null)
                      continue;
                    else
                      break;
                  }
                  else
                  {
                    if (cell.Tag == null || cell.Tag.ToString() != maxWidth)
                    {
                      maxWidth = null;
                      break;
                    }
                  }
                }
              }
            }
          }
        }
        using (var form = new ColWidthForm())
        {
          if (maxWidth != null)
          {
            int value = 0;
            int.TryParse(maxWidth, out value);
            form.ColWidth = value;
          }
          if (form.ShowDialog() == DialogResult.OK)
          {
            foreach (SourceGrid.Range range in region)
            {
              for (int r = 0; r < Grid.RowsCount; r++)
              {
                for (int c = 0; c < range.ColumnsCount; c++)
                {
                  var cell = GetCell(Grid, r, range.Start.Column + c);
                  if (cell != null)
                  {
                    cell.Tag = form.ColWidth > 0 ? form.ColWidth.ToString() : null;
                    if (form.ColWidth > 0)
                    {
                      int width = form.ColWidth / cell.ColumnSpan;
                      if (width > 0)
                      {
                        for (int i = 0; i < cell.ColumnSpan; i++)
                        {
                          Grid.Columns[cell.Column.Index + i].Width = width;
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      /// <summary>
      /// Merges only ranges within one row; a multi-row range shows an error and changes nothing.
      /// All cells except the first are removed before the span is set, so their parameters leave
      /// the grid, and raising CellsChangedEvent puts them back in the list.
      /// </summary>
      private void Merge(SourceGrid.Range r)
      {
        if(r.RowsCount > 1)
        {
          MessageBox.Show(SeldaRa.ParamLayoutForm_Err_Merge, StringResource.SystemTip);
          return;
        }

          for (int row = 0; row < r.RowsCount; row++)
          {
            for (int col = 0; col < r.ColumnsCount; col++)
            {
              if (row > 0 || col > 0)
                Grid[r.Start.Row + row, r.Start.Column + col] = null;
            }
          }
        try
        {
          // A span that cannot be set is ignored, which leaves the other cells cleared and the
          // first cell unspanned.
          Grid[r.Start].SetSpan(r.RowsCount, r.ColumnsCount);
        }
        catch (Exception)
        {
        }
        RaiseCellsChangedEvent();
      }

      public delegate void CellsChangedDelegate();
      /// <summary>
      /// Does nothing when no handler is attached; the form attaches popupmenu_cellsChanged in its
      /// constructor.
      /// </summary>
      private void RaiseCellsChangedEvent()
      {
        if (CellsChangedEvent != null)
          CellsChangedEvent();
      }

      public CellsChangedDelegate CellsChangedEvent;

      /// <summary>
      /// A single cell is left as is. Spanned cells are reset to 1×1 and the grid's span references
      /// refreshed, ignoring refresh failures; null or plain cells are replaced with empty cells,
      /// discarding any parameter they held.
      /// </summary>
      private void Split(SourceGrid.Range r)
      {
        if (r.RowsCount == 1 && r.ColumnsCount == 1)
          return;

        for (int row = 0; row < r.RowsCount; row++)
        {
          for (int col = 0; col < r.ColumnsCount; col++)
          {
            SourceGrid.Cells.ICell cell = this.Grid[r.Start.Row + row, r.Start.Column + col];
            if (cell == null || cell.RowSpan <= 1 && cell.ColumnSpan <= 1)
            {
              this.Grid[r.Start.Row + row, r.Start.Column + col] = CreateEmptyCell();
            }
            else
            {
              cell.SetSpan(1, 1);
              try
              {
                Grid.SpannedCellReferences.Update(SourceGrid.Range.FromPosition(new SourceGrid.Position(r.Start.Row + row, r.Start.Column + col)));
              }
              catch (Exception)
              {
              }
            }
          }
        }
      }

      private static SourceGrid.Cells.Cell CreateEmptyCell()
      {
        return CellObj.CreateCell(new CellObj());
      }

      /// <summary>
      /// Merges only when the selection is a single range; the caller refreshes the grid
      /// afterwards.
      /// </summary>
      public void Merge(object sender, EventArgs e)
      {
        SourceGrid.RangeRegion region = Grid.Selection.GetSelectionRegion();

        if (region.Count == 1)
        {
          Merge(region[0]);
          Grid.Refresh();
        }
      }

      public void Split(object sender, EventArgs e)
      {
        SourceGrid.RangeRegion region = Grid.Selection.GetSelectionRegion();
        if (region.Count > 0)
        {
          foreach (SourceGrid.Range r in region)
          {
            Split(r);
          }
          RaiseCellsChangedEvent();
          Grid.Refresh();
        }
      }

      /// <summary>
      /// Fills only null positions; both range bounds are inclusive.
      /// </summary>
      public void AddEmptyCells(SourceGrid.Range range)
      {
        for (int i = range.Start.Row; i <= range.End.Row; i++)
        {
          for (int j = range.Start.Column; j <= range.End.Column; j++)
          {
            if (Grid[i, j] == null)
              Grid[i, j] = CreateEmptyCell();
          }
        }
      }

      /// <summary>
      /// 插入行
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public void InsertRow(object sender, EventArgs e)
      {
        // On an empty grid CheckEmptyAndInsert creates the first row and nothing more happens.
        // Otherwise it inserts as many rows as the selection is tall at the selection's first row,
        // or one row at the top when nothing is selected.
        if (CheckEmptyAndInsert())
          return;
        SourceGrid.RangeRegion region = Grid.Selection.GetSelectionRegion();
        if (region.Count == 1)
        {
          SourceGrid.Range range = region[0];
          int row = range.Start.Row;
          for (int i = 0; i < range.RowsCount; i++)
          {
            Grid.Rows.Insert(row);
            Grid.Rows.SetHeight(row, Grid.Font.Height + 6);
            AddEmptyCells(new SourceGrid.Range(row, 0, row, Grid.Columns.Count - 1));
          }

          // Copies saved width Tags into the row at the insertion index from single-span cells of
          // every other row in the same column; later rows overwrite earlier ones, so the
          // bottom-most tagged row wins.
          for (int r = 0; r < Grid.RowsCount; r++)
          {
            if (r == row)
              continue;
            for (int c = 0; c < Grid.ColumnsCount; c++)
            {
              SourceGrid.Cells.ICell source = Grid[r, c];
              SourceGrid.Cells.ICell target = Grid[row, c];
              if (source.Tag != null && target.ColumnSpan == 1 && source.ColumnSpan == 1)
                target.Tag = source.Tag.ToString();
            }
          }
        }
        else if (region.Count == 0)
        {
          Grid.Rows.Insert(0);
          Grid.Rows.SetHeight(0, Grid.Font.Height + 6);
          AddEmptyCells(new SourceGrid.Range(0, 0, 0, Grid.Columns.Count - 1));
        }
      }

      /// <summary>
      /// Removing at the same index repeatedly works because each removal shifts the following row
      /// up; for example a 3-row selection starting at row 2 removes rows 2, 3 and 4.
      /// CellsChangedEvent then returns their parameters to the list.
      /// </summary>
      public void RemoveRow(object sender, EventArgs e)
      {
        SourceGrid.RangeRegion region = Grid.Selection.GetSelectionRegion();
        if (region.Count == 1)
        {
          SourceGrid.Range range = region[0];
          int row = range.Start.Row;
          for (int i = 0; i < range.RowsCount; i++)
          {
            Grid.Rows.Remove(row);
          }
          RaiseCellsChangedEvent();
        }
      }

      /// <summary>
      /// Repairs a degenerate grid and reports whether it did. With no rows, the column count
      /// resets to 1 when it is 0 or above 6, and one row of empty cells is added, so for example a
      /// 0×8 grid becomes 1×1. With no columns, one column is added. In both cases (0,0) is
      /// selected.
      /// </summary>
      public bool CheckEmptyAndInsert()
      {
        if (Grid.RowsCount == 0)
        {
          if (Grid.ColumnsCount == 0 || Grid.ColumnsCount > 6)
          {
            Grid.ColumnsCount = 1;
          }
          Grid.Rows.Insert(0);
          Grid.Rows.SetHeight(0, Grid.Font.Height + 6);
          AddEmptyCells(new SourceGrid.Range(0, 0, 0, Grid.Columns.Count - 1));
          Grid.Selection.SelectCell(new SourceGrid.Position(0, 0), true);
          return true;
        }
        else if (Grid.ColumnsCount == 0)
        {
          if (Grid.RowsCount == 0)
          {
            Grid.RowsCount = 1;
          }
          Grid.Columns.Insert(0);
          AddEmptyCells(new SourceGrid.Range(0, 0, Grid.Rows.Count - 1, 0));
          Grid.Selection.SelectCell(new SourceGrid.Position(0, 0), true);
          return true;
        }
        return false;
      }

      /// <summary>
      /// Inserts as many columns as the selection is wide at its first column, or one at the left
      /// when nothing is selected. Insert failures are ignored, and the column at that index is
      /// then filled with empty cells.
      /// </summary>
      public void InsertCol(object sender, EventArgs e)
      {
          if (CheckEmptyAndInsert())
          return;
        SourceGrid.RangeRegion region = Grid.Selection.GetSelectionRegion();
        if (region.Count == 1)
        {
          SourceGrid.Range range = region[0];
          int col = range.Start.Column;
          for (int i = 0; i < range.ColumnsCount; i++)
          {
            try
            {
              Grid.Columns.Insert(col);
            }
            catch (Exception) { }
            AddEmptyCells(new SourceGrid.Range(0, col, Grid.Rows.Count - 1, col));
          }
            }
            else if (region.Count == 0)
            {
              try
              {
                Grid.Columns.Insert(0);
              }
              catch (Exception) { }
              AddEmptyCells(new SourceGrid.Range(0, 0, Grid.Rows.Count - 1, 0));
            }
      }

      /// <summary>
      /// Repeated removal at one index removes the whole selected width, and CellsChangedEvent
      /// returns the removed parameters to the list.
      /// </summary>
      public void RemoveCol(object sender, EventArgs e)
      {
        SourceGrid.RangeRegion region = Grid.Selection.GetSelectionRegion();
        if (region.Count == 1)
        {
          SourceGrid.Range range = region[0];
          int col = range.Start.Column;
          for (int i = 0; i < range.ColumnsCount; i++)
          {
            Grid.Columns.Remove(col);
          }
          RaiseCellsChangedEvent();
        }
      }

      /// <summary>
      /// Aligns only the origin cell of each selected range. Cell.Default is cloned first because
      /// it is shared by every cell using it, and changing it directly would realign them all.
      /// </summary>
      public void AlignLeft(object sender, EventArgs e)
      {
        SourceGrid.RangeRegion region = Grid.Selection.GetSelectionRegion();
        foreach (SourceGrid.Range r in region)
        {
          if (Grid[r.Start].View == SourceGrid.Cells.Views.Cell.Default)
            Grid[r.Start].View = (SourceGrid.Cells.Views.IView)SourceGrid.Cells.Views.Cell.Default.Clone();
          Grid[r.Start].View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft;
        }
        Grid.Refresh();
      }

      public void AlignCenter(object sender, EventArgs e)
      {
        SourceGrid.RangeRegion region = Grid.Selection.GetSelectionRegion();
        foreach (SourceGrid.Range r in region)
        {
          if (Grid[r.Start].View == SourceGrid.Cells.Views.Cell.Default)
            Grid[r.Start].View = (SourceGrid.Cells.Views.IView)SourceGrid.Cells.Views.Cell.Default.Clone();
          Grid[r.Start].View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
        }
        Grid.Refresh();
      }

      public void AlignRight(object sender, EventArgs e)
      {
        SourceGrid.RangeRegion region = Grid.Selection.GetSelectionRegion();
        foreach (SourceGrid.Range r in region)
        {
          if (Grid[r.Start].View == SourceGrid.Cells.Views.Cell.Default)
            Grid[r.Start].View = (SourceGrid.Cells.Views.IView)SourceGrid.Cells.Views.Cell.Default.Clone();
          Grid[r.Start].View.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleRight;
        }
        Grid.Refresh();
      }

      /// <summary>
      /// Resets the origin cell of each selected range to a blank CellObj and then lets the list
      /// pick up the removed parameters.
      /// </summary>
      public void Clear(object sender, EventArgs e)
      {
        SourceGrid.RangeRegion region = Grid.Selection.GetSelectionRegion();
        foreach (SourceGrid.Range r in region)
        {
          Grid[r.Start].Value = new CellObj();
        }
        RaiseCellsChangedEvent();
      }


    }


    /// <summary>
    /// Drag payload for a grid cell; it records the grid and position so the drop handler can swap
    /// values with the target or blank the source.
    /// </summary>
    private class CellDragObject
    {
      public CellDragObject(SourceGrid.Grid grid, SourceGrid.Position pos)
      {
        Grid = grid;
        Pos = pos;
      }

      public SourceGrid.Grid Grid { get; set; }
      public SourceGrid.Position Pos { get; set; }
    }


    /// <summary>
    /// Drag payload for a list row, carrying the row's parameter to be written into a grid cell.
    /// </summary>
    private class DataListDragObject
    {
      public DataListDragObject(ResObject obj)
      {
        ResObj = obj;
      }

      public ResObject ResObj { get; set; }
    }


    /// <summary>
    /// Mouse controller for the layout grid: a right-click selects the clicked cell when it lies
    /// outside the selection, a left drag of a single parameter cell starts a drag, and in-place
    /// editing is limited to EMPTY cells.
    /// </summary>
    private class MyMouseSelection : SourceGrid.Cells.Controllers.MouseSelection
    {
      private Point clickPt;
      /// <summary>
      /// Cached handle to the base class's non-public BeginScrollTracking method, looked up by
      /// reflection on first use.
      /// </summary>
      public System.Reflection.MethodInfo BeginScrollTrackingMethod;

      /// <summary>
      /// Selection on press: Ctrl with multi-selection selects the range from the active cell to
      /// the clicked cell; Shift on an already selected non-active cell selects just that cell;
      /// otherwise focus moves to the clicked cell, extending the selection when Shift and
      /// multi-selection are on.
      /// </summary>
      private void BaseOnMouseDown(SourceGrid.CellContext sender, MouseEventArgs e)
      {
        MouseButtons button = e.Button & this.MouseButtons;
        if (button == 0)
          return;
        SourceGrid.GridVirtual grid = sender.Grid;

        bool control = ((Control.ModifierKeys & Keys.Control) == Keys.Control) && ((grid.SpecialKeys & SourceGrid.GridSpecialKeys.CtrlMouseSelection) == SourceGrid.GridSpecialKeys.CtrlMouseSelection);
        bool shift = ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) && ((grid.SpecialKeys & SourceGrid.GridSpecialKeys.ShiftMouseSelection) == SourceGrid.GridSpecialKeys.ShiftMouseSelection);

        if (control && grid.Selection.EnableMultiSelection)
        {
          grid.Selection.ResetSelection(true);
          SourceGrid.Range range = new SourceGrid.Range(grid.Selection.ActivePosition, sender.Position);
          grid.Selection.SelectRange(range, true);
        }
        else
        {
          bool rangeSelection = grid.Selection.EnableMultiSelection && shift;
          if (shift && grid.Selection.IsSelectedCell(sender.Position) && grid.Selection.ActivePosition != sender.Position)
            grid.Selection.SelectCell(sender.Position, false);
          else
            grid.Selection.Focus(sender.Position, !rangeSelection);
        }

        if (grid.GetScrollableArea().Contains(e.Location))
        {
          if(BeginScrollTrackingMethod == null)
            BeginScrollTrackingMethod = this.GetType().BaseType.GetMethod("BeginScrollTracking", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            BeginScrollTrackingMethod.Invoke(this, new object[] { grid });
        }
      }

      /// <summary>
      /// Stores the press location so OnMouseMove can tell a drag from a press without movement. A
      /// right-click on an unselected cell moves the selection there, so menu commands act on that
      /// cell.
      /// </summary>
      public override void OnMouseDown(SourceGrid.CellContext sender, MouseEventArgs e)
      {
        clickPt = e.Location;
        base.OnMouseDown(sender, e);
        if (e.Button == MouseButtons.Right)
        {
          SourceGrid.GridVirtual grid = sender.Grid;

          if (!grid.Selection.GetSelectionRegion().Contains(sender.Position))
          {
            grid.Selection.Focus(sender.Position, true);
            grid.Selection.SelectCell(sender.Position, true);
          }
        }
      }

      /// <summary>
      /// Only cells whose value has id "EMPTY" may be edited in place; a null value is first
      /// replaced by a blank CellObj so the check has something to read.
      /// </summary>
      public override void OnEditStarting(SourceGrid.CellContext sender, System.ComponentModel.CancelEventArgs e)
      {
        SourceGrid.Grid grid = sender.Grid as SourceGrid.Grid;
        if (grid[sender.CellRange.Start].Value == null)
          grid[sender.CellRange.Start].Value = new CellObj();

        CellObj obj = grid[sender.CellRange.Start].Value as CellObj;
        if (obj == null || obj.id != "EMPTY")
        {
          e.Cancel = true;
        }
      }

      /// <summary>
      /// Starts a drag when the left button is held, the pointer has moved since the press, the
      /// selection is one range and its start cell holds a parameter.
      /// </summary>
      public override void OnMouseMove(SourceGrid.CellContext sender, MouseEventArgs e)
      {
        SourceGrid.GridVirtual grid = sender.Grid;
        SourceGrid.RangeRegion region = grid.Selection.GetSelectionRegion();

        if (region.Count == 1 && e.Button == MouseButtons.Left && clickPt != e.Location)
        {
          CellObj obj = ((SourceGrid.Grid)sender.Grid)[region[0].Start].Value as CellObj;
          if (obj == null || !obj.IsParam)
            return;

          grid.DoDragDrop(new CellDragObject(((SourceGrid.Grid)grid), region[0].Start), DragDropEffects.Move);
        }
      }
    }

    /// <summary>
    /// Lets HideLazy marshal Hide onto the UI thread through Invoke.
    /// </summary>
    private delegate void HideInvoke();
  }
}
