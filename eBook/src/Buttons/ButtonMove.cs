/*
 * Lets the user drag toolbar buttons between registered containers. Grids act as single-row or
 * single-column bars, and WrapPanels act as a tool box. startMove finds the container under the
 * press point, lifts a tool box button into the ToolBar.ReadyMove layer and raises z-order. Move
 * then finds the container under the drop point and reorders within the same bar (moveTo),
 * transfers between containers (RemoveButton then AddButton), or returns the button. Grid slots
 * are addressed through fractional cell coordinates from GetMouseLocation, and the shift,
 * free-slot search and AdjustButtonPosition helpers move and recentre buttons. Each container's
 * Tag holds a space-separated setting string that setMinMax parses into the shared minButtonNum
 * and maxButtonNum fields, so setMinMax must run for a container right before RemoveButton or the
 * capacity test works on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Model;

namespace eBook.Buttons
{
    /// <summary>
    /// In this class,"source" is grid or whapanel where right click strike
    /// </summary>
    public class ButtonMove
    {
        /// <summary>
        /// Containers registered through addButtonContainer. GetDestUIElement tests them in this
        /// order, so where containers overlap, the first one whose bounds contain a point wins.
        /// </summary>
        public List<UIElement> ContainerList;

        /// <summary>
        /// Set by startMove to the container under the press point, or null when the press was
        /// outside every container.
        /// </summary>
        public UIElement source;

        /// <summary>
        /// Scratch references to the column and row collections of whichever Grid was last handled
        /// by addButtonContainer, RemoveButton or GetMouseLocation. Those calls overwrite them, so
        /// they carry nothing from one call to the next.
        /// </summary>
        ColumnDefinitionCollection ToolBarColDef;

        RowDefinitionCollection ToolBarRowDef;

        /// <summary>
        /// Lower and upper button counts of the container most recently passed to setMinMax.
        /// RemoveButton reads minButtonNum and Move reads maxButtonNum, so both must be refreshed
        /// for the right container first.
        /// </summary>
        public int minButtonNum;

        public int maxButtonNum;

        /// <summary>
        /// Grid column (X) and row (Y) of the dragged button before the drop. Move fills it in, and
        /// moveTo reads it to decide the shift direction.
        /// </summary>
        public Point originPosition;

        public int ToolNum;

        /// <summary>
        /// Raised by startMove when a drag begins over a container and lowered at both exits of
        /// Move. It is static, so it is shared by all instances and reset by each new one.
        /// </summary>
        public static bool ButtonMoveing;

        public ButtonMove()
        {
            ContainerList = new List<UIElement>();
            ToolNum = 0;
            ButtonMoveing = false;
        }

        /// <summary>
        /// Begins a drag. Nothing changes unless the point lies inside a registered container.
        /// </summary>
        public void startMove(Point point,UIElement button)
        {
            source = GetDestUIElement(point);
            if (source != null)
            {
                ButtonMoveing = true;
                if (source is WrapPanel)
                {
                    // The location is taken before the button leaves the panel, while it still
                    // shares a visual tree with LayoutRoot. The button is then placed at that same
                    // spot in the ReadyMove layer so it does not jump on screen.
                    Point p = getUILocation(button);
                    (source as WrapPanel).Children.Remove(button);
                    CalvaVo.ToolBar.ReadyMove.SetValue(Canvas.TopProperty, p.Y);
                    CalvaVo.ToolBar.ReadyMove.SetValue(Canvas.LeftProperty, p.X);
                    CalvaVo.ToolBar.ReadyMove.Children.Add(button); 
                }
                // Layering for the drag: containers get 50 and their buttons 100. The dragged
                // button's parent Grid then gets 60 and the button itself 150, lifting its bar
                // over the other containers and the button over the other buttons.
                foreach (UIElement ele in ContainerList)
                {
                    Canvas.SetZIndex(ele, 50);
                    // Any container that is not a Grid is treated as a WrapPanel here.
                    if (ele is Grid)
                    {
                        foreach (UIElement ui in (ele as Grid).Children)
                        {
                            UIElement tools = ui as UIElement;
                            Canvas.SetZIndex(tools, 100);
                        }
                    }
                    else
                    {
                        foreach (UIElement ui in (ele as WrapPanel).Children)
                        {
                            UIElement tools = ui as UIElement;
                            Canvas.SetZIndex(tools, 100);
                        }
                    }
                }
                // A tool box button now sits in ReadyMove rather than in a Grid, so its parent is
                // not a Grid. Only a NullReferenceException from this step is caught.
                try
                {
                    Canvas.SetZIndex(((button as FrameworkElement).Parent as Grid), 60);
                }
                catch (NullReferenceException )
                {
                }
                Canvas.SetZIndex(button, 150);
            }
        }

        /// <summary>
        /// Registers a container and stores initialSeting in its Tag, which setMinMax later splits
        /// on single spaces. For a first word of "Row" or "Col", the container must be a Grid, and
        /// it is grown to at least the count in the second word. For example, "Col 3 8" on a Grid
        /// with one column adds two ColumnDefinitions. Definitions beyond that count are kept, and
        /// other first words leave the layout unchanged.
        /// </summary>
        public void addButtonContainer(UIElement conatiner, string initialSeting)
        {

            ContainerList.Add(conatiner);
            string[] setting=new string[0];
            if ((conatiner as Grid) != null)
            {
                (conatiner as Grid).Tag = initialSeting;
                setting = ((conatiner as Grid).Tag as string).Split(' ');
            }
            else
            {
                (conatiner as WrapPanel).Tag = initialSeting;
                setting = ((conatiner as WrapPanel).Tag as string).Split(' ');
            }
            if (setting[0] == "Row")
            {
                ToolBarRowDef = (conatiner as Grid).RowDefinitions;
                // ToolBarRowDef refers to the live collection, so its Count grows with each Add
                // and the loop stops at the target.
                while (ToolBarRowDef.Count < int.Parse(setting[1]))
                {
                    RowDefinition row = new RowDefinition();
                    (conatiner as Grid).RowDefinitions.Add(row);
                }
            }
            else if (setting[0] == "Col")
            {
                ToolBarColDef = (conatiner as Grid).ColumnDefinitions;
                while (ToolBarColDef.Count < int.Parse(setting[1]))
                {
                    ColumnDefinition col = new ColumnDefinition();
                    (conatiner as Grid).ColumnDefinitions.Add(col);
                }
            }
        }

        /// <summary>
        /// Finishes a drag started by startMove. source is the container the drag began in, Button
        /// is the dragged element and destPoint is the drop point in LayoutRoot coordinates.
        /// inToolBoxable says whether the button may land in a tool box. A drop outside every
        /// container leaves dest null, which skips both placement branches below.
        /// </summary>
        public void Move(UIElement Button,UIElement source,Point destPoint,bool inToolBoxable)
        {
            UIElement dest = GetDestUIElement(destPoint);

            //If originally at tool box ,it have to stay there only.
            if (dest is WrapPanel && !inToolBoxable)
            {
                Button.RenderTransform = null;
                ButtonMoveing = false;
                return;
            }

            //We put action in same bar is different with action between different bars.
            if (source.Equals(dest))
            {
                //if move in toolBox
                if (dest is WrapPanel)
                {
                    // The drag parked the button in ReadyMove, so it is taken out before going
                    // back into its panel. Any exception from re-adding it is swallowed.
                    CalvaVo.ToolBar.ReadyMove.Children.Remove(Button);
                    try
                    {
                        (dest as WrapPanel).Children.Add(Button);                      
                    }
                    catch (Exception )
                    {
                    }
                }
                else//if in same toolbar other place,then adjust the button position;
                {
                        // Records the starting cell before anything moves, because moveTo uses it
                        // to choose the shift direction.
                        originPosition.Y = Grid.GetRow(Button as FrameworkElement);
                        originPosition.X = Grid.GetColumn(Button as FrameworkElement);
                        Point p = GetMouseLocation(source, destPoint);
                        // Only a change of cell marks the layout dirty, so dropping back onto the
                        // same cell is not a change. The cast truncates, so 1.9 still counts as
                        // column 1.
                        if ((int)p.X != originPosition.X || (int)p.Y != originPosition.Y)
                        {
                            PlayFunction.CalvaVo._isDirty = true;
                            PlayFunction.ToolBarID = "-1";
                        }
                        // moveTo works on the button while it is still a child of source.
                        moveTo(source, Button, destPoint);
                }
            }
            //if move to other toollbar
            else if (dest != null)
            {
                //Because of destination aka "dest" , this variable will have to have another action.
                PlayFunction.CalvaVo._isDirty = true;
                PlayFunction.ToolBarID = "-1";
                // Loads dest's limits first so the capacity test below compares against the
                // destination's maxButtonNum.
                setMinMax(dest);

                // When dest is a Grid already holding maxButtonNum or more children, neither
                // branch runs and the button stays in source. The layout was nevertheless marked
                // dirty above.
                if (dest is WrapPanel)
                {
                    // Loads source's limits before RemoveButton, which uses minButtonNum to decide
                    // whether to drop a trailing row or column.
                    setMinMax(source);
                    RemoveButton(source, Button);
                    (dest as WrapPanel).Children.Add(Button);
                }
                //if exist a place for this button
                else if ((dest as Grid).Children.Count < maxButtonNum)
                {
                    setMinMax(source);
                    RemoveButton(source, Button);
                    // The call for source overwrote the shared fields, so dest's values are loaded
                    // again.
                    setMinMax(dest);
                    AddButton(dest, Button, destPoint);
                }
            }

            // if source grid need this
            if (source is WrapPanel && CalvaVo.ToolBar.ReadyMove.Children.Contains(Button))
            {
                // A tool box button that found no place, outside every container or on a full bar,
                // goes back into its own panel. A
                // bar button that is dropped outside stays where it was.
                CalvaVo.ToolBar.ReadyMove.Children.Remove(Button);
                (source as WrapPanel).Children.Add(Button);
            }

            //this is necessary,fix the longStrikeMove bug,it have to go with MyApp.ButtonMove.ButtonMoveing = true
            Button.RenderTransform = null;
            ButtonMoveing = false;
        }

        /// <summary>
        /// Loads minButtonNum and maxButtonNum from the container's Tag. For "Row" or "Col", the
        /// second and third words are used directly, so "Col 3 8" gives 3 and 8. For any other
        /// first word, the second and fourth words are multiplied for the minimum and the third and
        /// fifth for the maximum; the numbers 1 2 3 4 give 1×3=3 and 2×4=8. A null Tag, too few
        /// words, non-numeric words, or a container that is neither Grid nor WrapPanel throws.
        /// </summary>
        public void setMinMax(UIElement ui)
        {
            string[] setting = new string[0];
            if ((ui as Grid) != null)
                setting = ((ui as Grid).Tag as string).Split(' ');
            else
                setting = ((ui as WrapPanel).Tag as string).Split(' ');
            if (setting[0] == "Row" || setting[0] == "Col")
            {
                minButtonNum = int.Parse(setting[1]);
                maxButtonNum = int.Parse(setting[2]);
            }
            else
            {
                minButtonNum = int.Parse(setting[1]) * int.Parse(setting[3]);
                maxButtonNum = int.Parse(setting[2]) * int.Parse(setting[4]);
            }
        }

        /// <summary>
        /// Reorders a button inside its own single-row or single-column Grid, using the
        /// originPosition set by Move. A Grid with several rows and several columns is left
        /// unchanged. An empty target cell sends the button through RemoveButton and AddButton. An
        /// occupied cell shifts the buttons between the old and new cells by one and drops the
        /// button into the freed slot.
        /// </summary>
        public void moveTo(UIElement ui,UIElement Button,Point destPoint)
        {
            Point p = GetMouseLocation(ui, destPoint);
            bool isEmpty = true;
            // The cell counts as taken when any child sits at the truncated coordinates; for
            // example, p of (2.6, 0.3) checks column 2, row 0.
            foreach (UIElement b in ((ui as Grid).Children))
            {
                int currentRow = Grid.GetRow(b as FrameworkElement);
                int currentCol = Grid.GetColumn(b as FrameworkElement);
                if (currentRow == (int)p.Y && currentCol == (int)p.X)
                {
                    isEmpty = false;
                    break;
                }
            }
            //here are some rule we can move between ButtonBars
            if ((ui as Grid).ColumnDefinitions.Count >1 && (ui as Grid).RowDefinitions.Count >1)//if it is a matrix
            {
            }
            else if ((ui as Grid).ColumnDefinitions.Count > 1)//if is has multiple columns,we can move align horizon only
            {
                if (isEmpty)
                {
                    setMinMax(ui);
                    RemoveButton(ui, Button);
                    setMinMax(ui);
                    AddButton(ui, Button, destPoint);
                }
                else
                {
                    // The comparison uses truncated cells, so moving within the original column
                    // does nothing.
                    if ((int)originPosition.X != (int)p.X)
                    {
                        if (originPosition.X < p.X)
                        {
                            // Moving right, a drop in the left half of a column lands one column
                            // earlier. With origin 1, p.X 3.4 becomes 2.4, so moveLeft(1, 2) pulls
                            // column 2 into column 1 and the button takes column 2. At p.X 3.7,
                            // columns 2 and 3 shift left and it takes column 3. moveLeft's lower
                            // bound is exclusive, so the dragged button at the origin is not
                            // shifted.
                            if (p.X % 1 <= 0.5) p.X -= 1;
                            moveLeft(ui, (int)originPosition.X, (int)p.X);
                            Grid.SetColumn(Button as FrameworkElement, (int)p.X);
                        }
                        else
                        {
                            // Moving left, a drop in the right half lands one column later. With
                            // origin 3, p.X 0.8 becomes 1.8, so moveRight(1, 3) pushes columns 1
                            // and 2 right and the button takes column 1. moveRight's upper bound
                            // is exclusive, so the dragged button itself is skipped.
                            if (p.X % 1 > 0.5) p.X += 1;
                            moveRight(ui, (int)p.X, (int)originPosition.X);
                            Grid.SetColumn(Button as FrameworkElement, (int)p.X);
                        }

                    }

                }
            }
            else//if is has multiple rows,we can move align vertical only
            {
                if (isEmpty)
                {
                    setMinMax(ui);
                    RemoveButton(ui, Button);
                    setMinMax(ui);
                    AddButton(ui, Button, destPoint);
                }
                else
                {
                    if ((int)originPosition.Y != (int)p.Y)
                    {
                        if (originPosition.Y < p.Y)
                        {
                            // Same rule for rows: moveTop pulls the rows between the old and new
                            // cell up by one, freeing the target row for the button.
                            if (p.Y % 1 <= 0.5) p.Y -= 1;
                            moveTop(ui, (int)originPosition.Y, (int)p.Y);
                            Grid.SetRow(Button as FrameworkElement, (int)p.Y);
                        }
                        else
                        {
                            if (p.Y % 1 > 0.5) p.Y += 1;
                            moveBottom(ui, (int)p.Y, (int)originPosition.Y);
                            Grid.SetRow(Button as FrameworkElement, (int)p.Y);
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Takes a button out of a container. A tool box button is removed from the ReadyMove
        /// layer, where startMove placed it during the drag. In a Grid, later buttons shift back by
        /// one to close the gap, one trailing definition is dropped if the count exceeds
        /// minButtonNum, and the bar is recentred. For example, with buttons at columns 0, 1, 2 of
        /// five and minButtonNum 3, removing column 1 moves column 2 to 1 and leaves four columns.
        /// </summary>
        public void RemoveButton(UIElement ui,UIElement Button)
        {
            //Remove in Wrap Panel
            if (ui is WrapPanel)
            {
                CalvaVo.ToolBar.ReadyMove.Children.Remove(Button);
            }
            else//remove in Grid
            {
                ToolBarColDef = (ui as Grid).ColumnDefinitions;
                ToolBarRowDef = (ui as Grid).RowDefinitions;
                // Row and column are read before removal because the shift below is measured from
                // the removed button's cell.
                int Row = Grid.GetRow(Button as FrameworkElement);
                int Col = Grid.GetColumn(Button as FrameworkElement);
                (ui as Grid).Children.Remove(Button);
                // More than one column means a horizontal bar; otherwise the bar is treated as
                // vertical.
                if (ToolBarColDef.Count > 1)
                {
                    foreach (UIElement ele in (ui as Grid).Children)
                    {
                        int pos = Grid.GetColumn(ele as FrameworkElement);
                        if (pos >= Col)
                        {
                            Grid.SetColumn(ele as FrameworkElement, pos - 1);
                        }
                    }
                    if ((ui as Grid).ColumnDefinitions.Count > minButtonNum)
                    {
                        (ui as Grid).ColumnDefinitions.RemoveAt((ui as Grid).ColumnDefinitions.Count - 1);
                    }
                }
                else
                {
                    foreach (UIElement ele in (ui as Grid).Children)
                    {
                        int pos2 = Grid.GetRow(ele as FrameworkElement);
                        if (pos2 >= Row)
                        {
                            Grid.SetRow(ele as FrameworkElement, pos2 - 1);
                        }
                    }
                    if ((ui as Grid).RowDefinitions.Count > minButtonNum)
                    {
                        (ui as Grid).RowDefinitions.RemoveAt((ui as Grid).RowDefinitions.Count - 1);
                    }
                }
                //each time ,when compress button bar,we want to adjust the ui to align center
                AdjustButtonPosition(ui);
            }
         }
        //not only set the position of it,but also add it ,You can move it anywhere and it will be add to a appreciate position
        public void AddButton(UIElement ui,UIElement Button,Point destPoint)
        {
            // On an empty cell, the button goes to the free slot nearest the middle on the side of
            // the drop. With six columns, p.X 4.2 exceeds 6/2=3, so getRight from column 3 picks
            // the first free column at or after 3. On an occupied cell, it is inserted between two
            // neighbours by SetButtonPosition. If no slot is free, a definition is added and
            // placement retried, and the bar is recentred afterwards.
            Point p=GetMouseLocation(ui,destPoint);
            bool isEmpty = true;
            foreach (UIElement b in ((ui as Grid).Children))
            {
                int currentRow = Grid.GetRow(b as FrameworkElement);
                int currentCol = Grid.GetColumn(b as FrameworkElement);
                if (currentRow == (int)p.Y && currentCol == (int)p.X)
                {
                    isEmpty = false;
                    break;
                }
            }

            if (ui is WrapPanel)
            {
                (ui as WrapPanel).Children.Add(Button);
            }
            //if it can move horizontal, ("isEmpty" is true if it put in a empty button position)
            else if ((ui as Grid).ColumnDefinitions.Count > 1)
            {
                if (isEmpty)
                {
                    //if left is larger than right half default side will be right,otherwise left
                    if (p.X > (ui as Grid).ColumnDefinitions.Count / 2) p.X = getRight(ui, ((ui as Grid).ColumnDefinitions.Count) / 2);
                    else p.X = getLeft(ui, ((ui as Grid).ColumnDefinitions.Count) / 2);
                    Grid.SetRow(Button as FrameworkElement, 0);
                    Grid.SetColumn(Button as FrameworkElement, (int)p.X);
                    (ui as Grid).Children.Add(Button);
                }
                //put the button in a illegal position
                else
                {
                    //if it is on the half of the the original position,then move at that side
                    if (p.X % 1 <= 0.5) p.X -= 1;

                    // The fraction picks the gap. p.X 2.3 becomes 1.3, so the button goes between
                    // columns 1 and 2, while 2.7 stays put and the button goes between 2 and 3.
                    if (!SetButtonPosition(ui, Button, (int)p.X, (int)p.X + 1))//if there is no space
                    {
                        ColumnDefinition col = new ColumnDefinition();
                        (ui as Grid).ColumnDefinitions.Add(col);
                        // The added column narrows every cell, so the drop point is converted
                        // again. This second try uses the plain truncated column without the
                        // half-cell adjustment.
                        p = GetMouseLocation(ui, destPoint);
                        SetButtonPosition(ui, Button, (int)p.X, (int)p.X + 1);
                    }
                }
                AdjustButtonPosition(ui);
            }
            else//if can only move vertically
            {
                // Vertical counterpart of the branch above, with rows in place of columns and the
                // column fixed at 0.
                if (isEmpty)
                {
                    //if left is larger than right half default side will be right,otherwise left
                    if (p.Y > (ui as Grid).RowDefinitions.Count / 2) p.Y = getBottom(ui, ((ui as Grid).RowDefinitions.Count) / 2);
                    else p.Y = getTop(ui, ((ui as Grid).RowDefinitions.Count) / 2);
                    Grid.SetRow(Button as FrameworkElement, (int)p.Y);
                    Grid.SetColumn(Button as FrameworkElement, 0);
                    (ui as Grid).Children.Add(Button);
                }
                //put the button in a illegal position
                else
                {
                    //if it is on the half of the the original position,then move at that side
                    if (p.Y % 1 <= 0.5) p.Y -= 1;

                    if (!SetButtonPosition(ui, Button, (int)p.Y, (int)p.Y + 1))//if there is no space
                    {
                        RowDefinition row = new RowDefinition();
                        (ui as Grid).RowDefinitions.Add(row);
                        p = GetMouseLocation(ui, destPoint);
                        SetButtonPosition(ui, Button, (int)p.Y, (int)p.Y + 1);
                    }
                }
                //each time ,when compress button bar,we want to adjust the ui to align center
                AdjustButtonPosition(ui);
            }
        }

        /// <summary>
        /// Inserts Button between positions start and end (normally end = start + 1) by consuming a
        /// free slot. It first looks at or before start, shifts the buttons after that slot back by
        /// one and places the button at start. For example, with column 0 free and 1 and 2 taken,
        /// start 2 moves 1 and 2 to 0 and 1. Failing that, it looks at or after end, shifts forward
        /// and places at end. It returns false, changing nothing, when neither side has a slot or
        /// the Grid is a matrix.
        /// </summary>
        public bool SetButtonPosition(UIElement ui, UIElement Button, int start , int end)
        {
            if ((ui as Grid).ColumnDefinitions.Count > 1 && (ui as Grid).RowDefinitions.Count > 1)//if it is matrix
            {
                return false;
            }
            else if((ui as Grid).ColumnDefinitions.Count > 1)//if it can move horizonatl in a grid
            {
                int pos=getLeft(ui,start);
                if (pos != -1)//check whether there is a empty button at right side,and put it there
                {
                    // Exceptions from this shift and insert are swallowed, and true is still
                    // returned.
                    try
                    {
                        moveLeft(ui, pos, start);
                        Grid.SetRow(Button as FrameworkElement, 0);
                        Grid.SetColumn(Button as FrameworkElement, start);
                        (ui as Grid).Children.Add(Button);
                    }
                    catch (Exception )
                    { }
                    return true;                   
                }
                else 
                {
                    pos = getRight(ui, end);
                    if (pos != -1)//check whether there is a empty button at left side,and put it there
                    {
                        moveRight(ui, end, pos);
                        Grid.SetRow(Button as FrameworkElement, 0);
                        Grid.SetColumn(Button as FrameworkElement, end);
                        (ui as Grid).Children.Add(Button);
                        return true;
                    }
                    else return false;
                }
            }
            else//if it can move vertical in a grid
            {
                int pos =getTop(ui,start);
                if (pos != -1)
                {
                    moveTop(ui, pos, start);
                    Grid.SetRow(Button as FrameworkElement, start);
                    Grid.SetColumn(Button as FrameworkElement, 0);
                    (ui as Grid).Children.Add(Button);
                    return true;
                }
                else
                {
                    pos =getBottom(ui,end);
                    if (pos != -1)
                    {
                        moveBottom(ui, end, pos);
                        Grid.SetRow(Button as FrameworkElement, end);
                        Grid.SetColumn(Button as FrameworkElement, 0);
                        (ui as Grid).Children.Add(Button);
                        return true;
                    }
                    else return false;
                }
            }
        }

        /// <summary>
        /// Shifts every child whose column lies in (start, end] one column left, filling column
        /// start and freeing column end. For example, moveLeft(ui, 1, 3) moves columns 2 and 3 to 1
        /// and 2.
        /// </summary>
        public void moveLeft(UIElement ui,int start,int end)
        {
            foreach (UIElement ele in (ui as Grid).Children)
            {
                int pos = Grid.GetColumn (ele as FrameworkElement);
                if (pos > start && pos <= end)
                {
                    Grid.SetColumn (ele as FrameworkElement, pos - 1);
                }
            }
        }

        /// <summary>
        /// Shifts every child whose column lies in [start, end) one column right, freeing column
        /// start and filling column end. For example, moveRight(ui, 1, 3) moves columns 1 and 2 to
        /// 2 and 3.
        /// </summary>
        public void moveRight(UIElement ui, int start, int end)
        {
            foreach (UIElement ele in (ui as Grid).Children)
            {
                int pos = Grid.GetColumn(ele as FrameworkElement);
                if (pos >= start && pos < end)
                {
                    Grid.SetColumn(ele as FrameworkElement, pos + 1);
                }
            }
        }

        /// <summary>
        /// Row counterpart of moveLeft: rows in (start, end] move up by one.
        /// </summary>
        public void moveTop(UIElement ui, int start, int end)
        {
            foreach (UIElement ele in (ui as Grid).Children)
            {
                int pos = Grid.GetRow(ele as FrameworkElement);
                if (pos > start && pos <= end)
                {
                    Grid.SetRow(ele as FrameworkElement, pos - 1);
                }
            }
        }

        /// <summary>
        /// Row counterpart of moveRight: rows in [start, end) move down by one.
        /// </summary>
        public void moveBottom(UIElement ui, int start, int end)
        {
            foreach (UIElement ele in (ui as Grid).Children)
            {
                int pos = Grid.GetRow(ele as FrameworkElement);
                if (pos >= start && pos < end)
                {
                    Grid.SetRow(ele as FrameworkElement, pos + 1);
                }
            }
        }

        /// <summary>
        /// Returns the nearest unoccupied column at or before pos, or -1 if columns 0 through pos
        /// are all taken. Occupancy is rebuilt from the children on each call, so every child's
        /// column and pos itself must be below the column count, or the array index throws. A
        /// negative pos returns -1 without searching.
        /// </summary>
        public int getLeft(UIElement ui, int pos)
        {
            int[] ButtonPosCol = new int[(ui as Grid).ColumnDefinitions.Count];
            foreach (UIElement ele in (ui as Grid).Children)
            {
                int col = Grid.GetColumn(ele as FrameworkElement);
                ButtonPosCol[col] = 1;
            }
            for (int i = pos; i >= 0; i--)
            {
                if (ButtonPosCol[i] == 0) return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the nearest unoccupied column at or after pos, or -1 when none remains up to the
        /// last column. It uses the same occupancy rule as getLeft.
        /// </summary>
        public int getRight(UIElement ui,int pos)
        {
            int[] ButtonPosCol = new int[(ui as Grid).ColumnDefinitions.Count];
            foreach (UIElement ele in (ui as Grid).Children)
            {
                int col = Grid.GetColumn(ele as FrameworkElement);
                ButtonPosCol[col] = 1;
            }
            for (int i = pos; i < (ui as Grid).ColumnDefinitions.Count; i++)
            {
                if (ButtonPosCol[i] == 0) return i;
            }
            return -1;
        }

        /// <summary>
        /// Row counterpart of getLeft.
        /// </summary>
        public int getTop(UIElement ui, int pos)
        {
            int[] ButtonPosRow = new int[(ui as Grid).RowDefinitions.Count];
            foreach (UIElement ele in (ui as Grid).Children)
            {
                int row = Grid.GetRow(ele as FrameworkElement);
                ButtonPosRow[row] = 1;
            }
            for (int i = pos; i >= 0; i--)
            {
                if (ButtonPosRow[i] == 0) return i;
            }
            return -1;
        }

        /// <summary>
        /// Row counterpart of getRight.
        /// </summary>
        public int getBottom(UIElement ui, int pos)
        {
            int[] ButtonPosCol = new int[(ui as Grid).RowDefinitions.Count];
            foreach (UIElement ele in (ui as Grid).Children)
            {
                int row = Grid.GetRow(ele as FrameworkElement);
                ButtonPosCol[row] = 1;
            }
            for (int i = pos; i < (ui as Grid).RowDefinitions.Count; i++)
            {
                if (ButtonPosCol[i] == 0) return i;
            }
            return -1;
        }

        /// <summary>
        /// Centres the buttons in a single-line Grid by sliding all of them together, with the
        /// smaller half of the empty cells on the left. While a button occupies the last cell of
        /// the left margin, every button moves right. Then, while one occupies the first cell of
        /// the right margin, every button moves left. For six columns with buttons at 0, 1, 2, the
        /// left margin is 1, so all move to 1, 2, 3. Only these two boundary cells are checked.
        /// </summary>
        public void AdjustButtonPosition(UIElement ui)
        {
            if ((ui as Grid).ColumnDefinitions.Count > 1)
            {
                int num = 0;
                int[] ButtonPosCol = new int[(ui as Grid).ColumnDefinitions.Count];
                foreach (UIElement ele in (ui as Grid).Children)
                {
                    int col = Grid.GetColumn(ele as FrameworkElement);
                    ButtonPosCol[col] = 1;
                    num++;
                }

                // When there are as many buttons as columns, the target is column -1, so
                // GetElement finds nothing and no shift happens.
                UIElement e = GetElement(ui, 0, ((ui as Grid).ColumnDefinitions.Count - num) / 2 - 1);
                while (e != null)
                {
                    foreach (UIElement ele in (ui as Grid).Children)
                    {
                        int col = Grid.GetColumn(ele as FrameworkElement);
                        Grid.SetColumn(ele as FrameworkElement, col + 1);
                    }
                    e = GetElement(ui, 0, ((ui as Grid).ColumnDefinitions.Count - num) / 2 - 1);
                }
                // n is the right margin rounded up: (6-3)/2.0 = 1.5 is incremented to 2.5 and
                // truncated to 2, while an even gap of 2 gives 1 unchanged.
                double n = ((ui as Grid).ColumnDefinitions.Count - num) / 2.0;
                if (n % 1 != 0) n++;
                e = GetElement(ui, 0, (ui as Grid).ColumnDefinitions.Count - (int)n);
                while (e != null)
                {
                    foreach (UIElement ele in (ui as Grid).Children)
                    {
                        int col = Grid.GetColumn(ele as FrameworkElement);
                        Grid.SetColumn(ele as FrameworkElement, col - 1);
                    }
                    e = GetElement(ui, 0,( ui as Grid).ColumnDefinitions.Count - (int)n);
                } 
            }
            else
            {
                int num = 0;
                int[] ButtonPosRow = new int[(ui as Grid).RowDefinitions.Count];
                foreach (UIElement ele in (ui as Grid).Children)
                {
                    int row = Grid.GetRow(ele as FrameworkElement);
                    ButtonPosRow[row] = 1;
                    num++;
                }

                // Row version of the same centring, with the column fixed at 0.
                UIElement e = GetElement(ui, ((ui as Grid).RowDefinitions.Count - num) / 2 - 1, 0 );
                while (e != null)
                {
                    foreach (UIElement ele in (ui as Grid).Children)
                    {
                        int row = Grid.GetRow(ele as FrameworkElement);
                        Grid.SetRow(ele as FrameworkElement, row + 1);
                    }
                    e = GetElement(ui, ((ui as Grid).RowDefinitions.Count - num) / 2 - 1, 0 );
                }
                double n = ((ui as Grid).RowDefinitions.Count - num) / 2.0;
                if (n % 1 != 0) n++;
                e = GetElement(ui, (ui as Grid).RowDefinitions.Count - (int)n, 0);
                while (e != null)
                {
                    foreach (UIElement ele in (ui as Grid).Children)
                    {
                        int row = Grid.GetRow(ele as FrameworkElement);
                        Grid.SetRow(ele as FrameworkElement, row - 1);
                    }
                    e = GetElement(ui, (ui as Grid).RowDefinitions.Count - (int)n, 0);
                }
            }
        }

        /// <summary>
        /// Returns the first child at exactly this row and column, or null when none is there or
        /// the Grid is empty.
        /// </summary>
        public UIElement GetElement(UIElement ui,int row, int col)
        {
            if ((ui as Grid).Children.Count == 0) return null;
            foreach (UIElement e in (ui as Grid).Children)
            {
                int currentRow = Grid.GetRow(e as FrameworkElement);
                int currentcol = Grid.GetColumn(e as FrameworkElement);
                if (currentRow == row && currentcol == col)
                {
                    return e;
                }
            }
            return null;
        }

        /// <summary>
        /// Converts a point in LayoutRoot coordinates into fractional cell coordinates of a Grid,
        /// assuming equal-size cells. The offset from the Grid's top-left corner is divided by
        /// RenderSize over the column or row count. A Grid at x 100, 400 wide with four columns has
        /// 100-wide cells, so x 270 maps to 1.7, the right half of column 1. Points left of or
        /// above the Grid give negative values, and the call also reassigns ToolBarColDef and
        /// ToolBarRowDef.
        /// </summary>
        public Point GetMouseLocation(UIElement ui, Point destPoint)
        {
            ToolBarColDef = (ui as Grid).ColumnDefinitions;
            ToolBarRowDef = (ui as Grid).RowDefinitions;
            Point p = getUILocation(ui);
            Size s = ui.RenderSize;
            double x = (destPoint.X - p.X) / (s.Width / ToolBarColDef.Count);
            double y = (destPoint.Y - p.Y) / (s.Height / ToolBarRowDef.Count);
            p.X = x;
            p.Y = y;
            return p;
        }

        /// <summary>
        /// Returns the element's top-left corner in PlayFunction.CalvaVo.LayoutRoot coordinates.
        /// The element must share a visual tree with LayoutRoot for TransformToVisual to succeed.
        /// </summary>
        public Point getUILocation(UIElement ui)
        {
                GeneralTransform t = ui.TransformToVisual(PlayFunction.CalvaVo.LayoutRoot);
                Point position = t.Transform(new Point(0, 0));
            return position;
        }

        /// <summary>
        /// Hit-tests the point against each registered container's rendered rectangle, edges
        /// included, and returns the first match or null. Positions are measured on every call, so
        /// moved or resized containers are tested where they are now.
        /// </summary>
        public UIElement GetDestUIElement(Point dest)
        {
            Size size ;
            Point position;
            for (int i = 0; i < ContainerList.Count; i++)
            {
                 size = ContainerList[i].RenderSize;
                 position = getUILocation(ContainerList[i]);
                if (dest.X >= position.X && dest.X <= position.X+size.Width && dest.Y >= position.Y && dest.Y <= position.Y+size.Height)
                {
                    return ContainerList[i];
                }
            }
            return null;
        }
    }
}
