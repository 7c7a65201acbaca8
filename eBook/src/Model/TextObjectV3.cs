/*
 * Hosts an editable rich text box as a movable, resizable whiteboard object that can be saved to
 * and loaded from XML. A Canvas-based object stacks a 30-pixel drag bar holding action buttons on
 * top of the text box, which is laid out below the bar. The mode string ("TextBlock" or "Sticky")
 * sets the colours, whether the bar shows only on hover, and whether the border button is shown.
 * Selection changes copy font settings into shared PlayFunction fields, and focus pushes those
 * shared settings back onto the selection. When loading, the UI is built first, then the XML is
 * read, then DrawObject applies the stored markup and sizes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Documents;
using System.Xml.Linq;
using System.ComponentModel;
using eBook.Utility;
using eBook.Buttons;

namespace eBook.Model
{
	/// <summary>
	/// Every layout method keeps one rule: the text box sits at Top = DragingBarHeight, is as wide
	/// as the object, and is DragingBarHeight shorter than the stored boundary height.
	/// </summary>
	public class TextObjectV3 : WhiteboardObjectBaseV2, ISaveable
	{
		protected string _Description = null;
		protected string _BackgroundImage = null;
		protected string _Comment = null;
		protected string _rtf = null;
		
		/// <summary>
		/// Only "TextBlock" and "Sticky" change the visuals; any other value is just stored.
		/// LoadXML sets the mode through this setter, so a loaded object gets its style from the
		/// XML.
		/// </summary>
		public string Type
		{
			get { return type; }
			set
			{
				type = value;
				// TextBlock mode: transparent box with a black border, and a bar that stays
				// collapsed until the mouse enters and collapses again when it leaves.
				if (type == "TextBlock")
				{
            		this.DragingBar.Visibility = System.Windows.Visibility.Collapsed;
					this.rtf.Background = new SolidColorBrush(Colors.Transparent);
					this.rtf.BorderBrush = new SolidColorBrush(Colors.Black);
					ImageBrush brush = new ImageBrush();
					brush.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/DragBarBg.png") as ImageSource;
					brush.Stretch = Stretch.Fill;
					this.DragingBar.Background = brush;
					this.MouseEnter += new System.Windows.Input.MouseEventHandler(this._canvasBase_MouseEnter);
            		this.MouseLeave += new System.Windows.Input.MouseEventHandler(this._canvasBase_MouseLeave);
					if(this.TextBoxBorder!=null)
					{
						this.TextBoxBorder = new TextBoxBorderButton();
						(this.TextBoxBorder as TextBoxBorderButton).setTarget(this);
						this.TextBoxBorder.addTo(this.ButtonGrid, new Point(1, 0));
					}
				}
				else if (type == "Sticky")
				{
					// Sticky mode: yellow box and darker bar, always visible, so the hover
					// handlers are detached to stop MouseLeave from collapsing it.
					this.DragingBar.Visibility = System.Windows.Visibility.Visible;
					this.rtf.Background = new SolidColorBrush(DrawingTool.ToColor("#FFFDEB86"));
					this.rtf.BorderBrush = new SolidColorBrush(DrawingTool.ToColor("#FFFDEB86"));
					this.DragingBar.Background = new SolidColorBrush(DrawingTool.ToColor("#FFFDD786"));
					// Removing with a new delegate instance works because delegates with the same
					// target and method compare equal.
					this.MouseEnter -= new System.Windows.Input.MouseEventHandler(this._canvasBase_MouseEnter);
            		this.MouseLeave -= new System.Windows.Input.MouseEventHandler(this._canvasBase_MouseLeave);
					
					// The border button is taken out of the bar's grid in Sticky mode; the field
					// still refers to it.
					if(this.TextBoxBorder!=null)
					{
						this.ButtonGrid.Children.Remove(this.TextBoxBorder.Button);
					}
				}
			}
		}
        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this._Description = value;
            }
        }
		/// <summary>
		/// Holds the markup read by LoadXML for DrawObject to apply; SaveObject reads the live text
		/// box instead of this field.
		/// </summary>
		public string Rtf
        {
            get { return this._rtf; }
            set { this._rtf = value; }
        }
		
        public override double ClickedX
        {
            get { return this.Clicked_X; }
            set { this.Clicked_X = value; }
        }
        public override double ClickedY
        {
            get { return this.Clicked_Y; }
            set { this.Clicked_Y = value; }
        }

        /// <summary>
        /// The text box itself; it is added to Children before the drag bar.
        /// </summary>
        public System.Windows.Controls.RichTextBox rtf = null;
        /// <summary>
        /// Vertical space in pixels kept above the text box for the drag bar; every layout method
        /// offsets the box by this amount.
        /// </summary>
        private double DragingBarHeight = 30;
		private bool isMouseCaptured = false;
        private bool showDragingBar = false;
        private bool mouseInCanvas = false;
        private bool mouseInDragingBar = false;
      	private Point originPoint = new Point();
		private Point newPoint = new Point();
		private Size originSize = new Size();
		private eBook.Utility.PositionCorner MousePosition = eBook.Utility.PositionCorner.LeftTop;
		private Grid DragingBar = null;
		private double mouseVerticalPosition;  //track the vertical position of the mouse when dragging
        private double mouseHorizontalPosition;  // track the horizontal position of the mouse when dragging
	    private bool canvasMouseCapture;
		private ButtonBase TextBoxBorder;
		private Grid ButtonGrid;
		/// <summary>
		/// The field starts as "TextBlock", so during construction every type check takes the
		/// TextBlock branch; Sticky can only be reached later through the Type setter.
		/// </summary>
		private string type = "TextBlock";
		
		/// <summary>
		/// Builds the text box and the drag bar and fills in default base-class values. The
		/// identifier is a hash string of "TextObject" plus a new GUID, so each instance gets a
		/// different one.
		/// </summary>
		public TextObjectV3()
		{
			
			this.rtf = new RichTextBox();
			this.rtf.SelectionChanged += new RoutedEventHandler(rtf_SelectionChanged);
			this.IsMoveable = true;
            this.IsSizeable = true;
			this.rtf.BorderThickness = new Thickness(1,1,1,1);
			if(type == "TextBlock")
			{
				this.rtf.Background = new SolidColorBrush(Colors.Transparent);
				this.rtf.BorderBrush = new SolidColorBrush(Colors.Black);
			}
			// The box is added first so the drag bar, added later in InitialDragingBar, draws over
			// it at equal z-index.
			base.Children.Add(this.rtf);
			this._FormatterType = "TextObjectV2";
			this._Identifier = MD5Core.GetHashString(("TextObject" + Guid.NewGuid().ToString()));
			this._BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
			this._ForeColor = DrawingTool.ToArgb(Colors.Black).ToString();
			this._PixelSize = 1;
			this._Name = "TextObject-" + DateTime.Now.ToString();
            this._IsSelected = "0";
            this._LayerIndex = 1;
            this._OrderIndex = 1;
            this._Visible = "true";
			this.rtf.GotFocus+=new RoutedEventHandler(rtf_GotFocus);
			// Must run after the text box has been added so the bar ends up later in Children.
			this.InitialDragingBar();
		}
		
		/// <summary>
		/// Copies the font size, colour and family of the current selection into the shared
		/// PlayFunction fields and refreshes the text toolbox. If the selection mixes values, the
		/// returned object is not of the cast type and the cast throws. The empty catch then skips
		/// the remaining assignments and the toolbox refresh.
		/// </summary>
		private void rtf_SelectionChanged(object sender, RoutedEventArgs e)
		{
			try
	        {
	           	PlayFunction.FontSize = (double)this.rtf.Selection.GetPropertyValue(Inline.FontSizeProperty);
		        PlayFunction.FontColor = (SolidColorBrush)this.rtf.Selection.GetPropertyValue(Inline.ForegroundProperty);
		        PlayFunction.FontFamily = (FontFamily)this.rtf.Selection.GetPropertyValue(Inline.FontFamilyProperty);
				PlayFunction.textToolBox.upDateProperty();
	        }
			catch (Exception){ }
		}
		
		#region Creat and use draging bar
		/// <summary>
		/// Builds a bar of height DragingBarHeight at (0,0) holding a right-aligned three-column
		/// button grid. Column 0 is the toolbox button and column 1 the border button (TextBlock
		/// only). Column 2 is a hide button in LineNotes drawing mode, otherwise a delete button.
		/// </summary>
		private void InitialDragingBar()
        {
            this.DragingBar = new Grid();
            this.DragingBar.Height = DragingBarHeight;
            this.DragingBar.SetValue(Canvas.TopProperty, -0.0);
            this.DragingBar.SetValue(Canvas.LeftProperty, 0.0);
            
			// Always true at construction time, so the bar starts collapsed with the image
			// background.
			if(type == "TextBlock")
			{
				this.DragingBar.Visibility = System.Windows.Visibility.Collapsed;
				ImageBrush brush = new ImageBrush();
				brush.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/DragBarBg.png") as ImageSource;
				brush.Stretch = Stretch.Fill;
				this.DragingBar.Background = brush;
			}

			
			this.ButtonGrid = new Grid();
			ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
			ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
			ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
			ButtonGrid.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
			
			ButtonBase TextBoxToolBoxWindow = new TextToolBoxWindowButton();
			Point p = new Point();
			p.X = 0;
			p.Y = 0;
			TextBoxToolBoxWindow.addTo(ButtonGrid, p);
			if(type == "TextBlock")
			{
				TextBoxBorder = new TextBoxBorderButton();
				(TextBoxBorder as TextBoxBorderButton).setTarget(this);
				p.X = 1;
				p.Y = 0;
				TextBoxBorder.addTo(ButtonGrid, p);
			}
			ButtonBase ButtonBase;
			// The choice depends on the shared drawing type at the moment of construction;
			// changing the mode later does not swap the button.
			if(PlayFunction.DrawingType == DrawingType.LineNotes)
				ButtonBase = new HideTextBoxButton(this);
			else
				ButtonBase = new DeleteTextBoxButton(this);
			// The hide or delete button is given the shared text toolbox so it can close it.
			ButtonBase.setCloseWindow(PlayFunction.textToolBox);
			p.X = 2;
			p.Y = 0;
			ButtonBase.addTo(ButtonGrid, p);
			

			DragingBar.Children.Add(ButtonGrid);
			base.Children.Add(this.DragingBar);
            
			// Hover handlers show the bar on MouseEnter and collapse it on MouseLeave; the Type
			// setter attaches or detaches them when the mode changes.
			if(type == "TextBlock")
			{
				this.MouseEnter += new System.Windows.Input.MouseEventHandler(this._canvasBase_MouseEnter);
            	this.MouseLeave += new System.Windows.Input.MouseEventHandler(this._canvasBase_MouseLeave);
			}
        }
		
		/// <summary>
		/// Pushes the shared PlayFunction font size, colour and family onto the current selection,
		/// then gives the box focus. It is the reverse of rtf_SelectionChanged, which reads those
		/// same shared values from the selection.
		/// </summary>
		public void applyFontProperty()
        {
			this.rtf.Selection.ApplyPropertyValue(Inline.FontSizeProperty,PlayFunction.FontSize);
			this.rtf.Selection.ApplyPropertyValue(Inline.ForegroundProperty,PlayFunction.FontColor);
			this.rtf.Selection.ApplyPropertyValue(Inline.FontFamilyProperty,PlayFunction.FontFamily);
			this.rtf.Focus();
        }
		
		 /// <summary>
		 /// Marks this object as the selected one, subscribes a handler that flags the project
		 /// dirty on any content change, then applies the shared font settings to the selection.
		 /// </summary>
		 private void rtf_GotFocus(object sender, RoutedEventArgs e)
        {
        	PlayFunction.SelectedObject = this;
			this.rtf.ContentChanged+=delegate(object aa,ContentChangedEventArgs args) 
			{
				((PlayFunction.PlayController.Project as DefaultProject)).IsDirty = true;
			};
			this.applyFontProperty();
        }
		
		/// <summary>
		/// If a focus text box is registered, focus goes back to it before the bar collapses.
		/// </summary>
		private void _canvasBase_MouseLeave(object sender, MouseEventArgs e)
        {
			if(PlayFunction.CalvaVo.FocusItemRTB!=null)
			{
				PlayFunction.CalvaVo.FocusItemRTB.Focus();
			}
			//關閉可拖曳框
            this.DragingBar.Visibility = System.Windows.Visibility.Collapsed;
		}

        private void _canvasBase_MouseEnter(object sender, MouseEventArgs e)
        {
			//開啓可拖曳框
			this.DragingBar.Visibility = System.Windows.Visibility.Visible;
        }
		#endregion
		
		#region  Load and Save
		/// <summary>
		/// Chains to the parameterless constructor so the text box and bar exist before any XML
		/// values are applied. The base LoadXML and this class's LoadXML both run before
		/// DrawObject, because DrawObject reads _rtf, _PixelSize and the object size that loading
		/// fills in.
		/// </summary>
		public TextObjectV3(XElement el) : this()
        {
            base.LoadXML(el);
            this.LoadXML(el);
            this.DrawObject();
        }
		
		public override void Initial()
        {
            base.Initial();
        }
	
		/// <summary>
		/// Removes the object only when its parent is a Canvas, marking the project dirty; with any
		/// other parent, or none, nothing changes and false is returned.
		/// </summary>
		public bool Delete()
        {
        	if(this.Parent is System.Windows.Controls.Canvas)
			{
	            (this.Parent as Canvas).Children.Remove(this);
				(PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
	            return true;
        	}
			else
				return false;
        }
		
		/// <summary>
		/// Records the pointer position in root coordinates (GetPosition(null)) and captures the
		/// mouse on the sending Grid. The sender must be a Grid, otherwise the cast yields null and
		/// CaptureMouse throws.
		/// </summary>
		public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
        	Grid rectangle = sender as Grid;
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            isMouseCaptured = true;
            rectangle.CaptureMouse();
        }

        /// <summary>
        /// Moves the object by the pointer delta since the last event, then stores the new pointer
        /// position. Example: a last Y of 100 and a current Y of 112 add 12 to Canvas.Top, and 112
        /// becomes the new reference.
        /// </summary>
        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid rectangle = sender as Grid;
            if (isMouseCaptured)
            {
				double newOriginY = args.GetPosition(null).Y - mouseVerticalPosition;
				double newOriginX = args.GetPosition(null).X - mouseHorizontalPosition;
				double top = newOriginY + (double)this.GetValue(Canvas.TopProperty);
				double left = newOriginX + (double)this.GetValue(Canvas.LeftProperty);
				this.SetValue(Canvas.TopProperty, top);
				this.SetValue(Canvas.LeftProperty, left);
				mouseVerticalPosition = args.GetPosition(null).Y;  //assign the vertical position of the mouse when dragging
				mouseHorizontalPosition = args.GetPosition(null).X;  //assign the horizontal position of the mouse when dragging
            }
        }

        /// <summary>
        /// Ends the drag and releases the capture taken in DargingBar_MouseLeftButtonDown.
        /// </summary>
        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid rectangle = sender as Grid;
            isMouseCaptured = false;
            rectangle.ReleaseMouseCapture();
        }
		#endregion
		#region ReSizing
		/// <summary>
		/// Lays the object out from two drag points, whichever way the drag went. The left/top edge
		/// is the smaller coordinate, and the object starts one bar height above the drag so the
		/// text area covers the dragged rectangle. Example: p1=(100,200), p2=(50,260) gives dx=-50,
		/// so Left=50 and Width=50. dy=60, so Top=170 and Height=90, leaving a 50x60 text box at
		/// Top 30.
		/// </summary>
		public override void SetSize(Point p1, Point p2)
        {
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;

            if (dx < 0)
            {
                this.SetValue(Canvas.LeftProperty, p2.X);
                this._BoundaryPoint.X = p2.X;
                this.Width = Math.Abs(p2.X - p1.X);
                this._BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }
            else
            {
                this.SetValue(Canvas.LeftProperty, p1.X);
                this._BoundaryPoint.X = p1.X;
                this.Width = Math.Abs(p2.X - p1.X);
                this._BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }

            if (dy < 0)
            {
                this.SetValue(Canvas.TopProperty, p2.Y - this.DragingBarHeight);
                this._BoundaryPoint.Y = p2.Y - this.DragingBarHeight;
                this.Height = Math.Abs(p2.Y - p1.Y) + this.DragingBarHeight;
                this._BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y) + this.DragingBarHeight;
            }
            else
            {
                this.SetValue(Canvas.TopProperty, p1.Y - this.DragingBarHeight);
                this._BoundaryPoint.Y = p1.Y - this.DragingBarHeight;
                this.Height = Math.Abs(p2.Y - p1.Y + this.DragingBarHeight);
                this._BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y + this.DragingBarHeight);
            }
            // Both branches end here, so the text box and bar always follow the boundary just
            // computed.
            this.rtf.Width = this._BoundaryPoint.Width;
            this.rtf.Height = this._BoundaryPoint.Height - this.DragingBarHeight;
            this.rtf.SetValue(Canvas.LeftProperty, 0.0);
            this.rtf.SetValue(Canvas.TopProperty, this.DragingBarHeight);

            this.DragingBar.Width = this._BoundaryPoint.Width;
        }
		
		/// <summary>
		/// Keeps the object's position and size proportional when the parent area changes size.
		/// Each value is divided by the previous target size and multiplied by the new parent size.
		/// Example: a boundary width of 200 with a previous target width of 800 gives 0.25; a new
		/// parent width of 1000 then gives 250.
		/// </summary>
		public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            this._ParentWidth = parentW;
            this._ParentHeight = parentH;
            try
            {

                double scaleW = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
                double scaleH = this._BoundaryPoint.Height / this._InitialTargetSize.Height;
                double scaleX = this._BoundaryPoint.X / this._InitialTargetSize.Width;
                double scaleY = this._BoundaryPoint.Y / this._InitialTargetSize.Height;

                double virtualW = this._ParentWidth * scaleW;
                double virtualH = this._ParentHeight * scaleH;
                double virtualX = this._ParentWidth * scaleX;
                double virtualY = this._ParentHeight * scaleY;
                this.rtf.Width = virtualW;
                this.rtf.Height = virtualH - this.DragingBarHeight;
                this.rtf.SetValue(Canvas.LeftProperty, 0.0);
                this.rtf.SetValue(Canvas.TopProperty, this.DragingBarHeight);
                this.Width = virtualW;
                this.Height = virtualH;

                this.SetValue(Canvas.LeftProperty, virtualX);
                this.SetValue(Canvas.TopProperty, virtualY);
                // The new parent size becomes the reference, so the next call scales relative to
                // this size instead of compounding from the first one.
                this._InitialTargetSize.Width = parentW;
                this._InitialTargetSize.Height = parentH;
                this._BoundaryPoint.X = virtualX;
                this._BoundaryPoint.Y = virtualY;
                this._BoundaryPoint.Width = virtualW;
                this._BoundaryPoint.Height = virtualH;
                this.DragingBar.Width = virtualW;
            }
            catch (Exception)
            {
                throw;
            }
        }
		
		/// <summary>
		/// Resizes from a dragged handle: originW/originH are the size when the drag began and p2
		/// is the current point. Edges on the left or top move the object to p2 and shrink as the
		/// point moves right or down. Edges on the right or bottom only change the size.
		/// </summary>
		public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;
            // Example for LeftTop: originW 100 and dx 95 give tempW1 5, which is at most 10, so
            // the fallback runs. That fallback copies the text box's current size back into the
            // boundary and leaves the object's own Width, Height and position unchanged.
            double limitW = 10;  //設定拉伸後的尺寸下限
            double limitH = 10;
            double tempW1, tempH1;
            // Any corner value not listed here leaves the boundary as it was, and only the layout
            // lines after the switch run.
            switch (corner)
            {
                case PositionCorner.Top:
                    tempH1 = originH - dy;
                    if (tempH1 <= limitH)
                    {
                        // rtf.Height leaves out the drag bar, so this fallback adds the bar
                        // height back to match the object.
                        this._BoundaryPoint.Height = this.rtf.Height + this.DragingBarHeight;
                    }
                    else
                    {
                        this._BoundaryPoint.Height = tempH1;
                        this.Height = this._BoundaryPoint.Height;
                        this.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case PositionCorner.LeftTop:
                    tempW1 = originW - dx;
                    tempH1 = originH - dy;
                    if (tempW1 <= limitW || tempH1 <= limitH)
                    {
                        this._BoundaryPoint.Width = this.rtf.Width;
                        this._BoundaryPoint.Height = this.rtf.Height + this.DragingBarHeight;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tempW1;
                        this._BoundaryPoint.Height = tempH1;
                        this.Width = this._BoundaryPoint.Width;
                        this.Height = this._BoundaryPoint.Height;
                        this.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                        this.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case PositionCorner.Left:
                    tempW1 = originW - dx;
                    if (tempW1 <= limitW)
                    {
                        this._BoundaryPoint.Width = this.rtf.Width;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tempW1;
                        this.Width = this._BoundaryPoint.Width;
                        this.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }
                    break;
                case PositionCorner.LeftDown:
                    tempW1 = originW - dx;
                    tempH1 = originH + dy;
                    if (tempW1 <= limitW || tempH1 <= limitH)
                    {
                        this._BoundaryPoint.Width = this.rtf.Width;
                        this._BoundaryPoint.Height = this.rtf.Height + this.DragingBarHeight;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tempW1;
                        this._BoundaryPoint.Height = tempH1;
                        this.Width = this._BoundaryPoint.Width;
                        this.Height = this._BoundaryPoint.Height;
                        this.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }
                    break;
                case PositionCorner.RightTop:
                    tempW1 = originW + dx;
                    tempH1 = originH - dy;
                    if (tempW1 <= limitW || tempH1 <= limitH)
                    {
                        this._BoundaryPoint.Width = this.rtf.Width;
                        this._BoundaryPoint.Height = this.rtf.Height + this.DragingBarHeight;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tempW1;
                        this._BoundaryPoint.Height = tempH1;
                        this.Width = this._BoundaryPoint.Width;
                        this.Height = this._BoundaryPoint.Height;
                        this.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case PositionCorner.Right:
                    tempW1 = originW + dx;
                    if (tempW1 <= limitW)
                    {
                        this._BoundaryPoint.Width = this.rtf.Width;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tempW1;
                        this.Width = this._BoundaryPoint.Width;
                    }

                    break;
                case PositionCorner.RightDown:
                    tempW1 = originW + dx;
                    tempH1 = originH + dy;
                    if (tempW1 <= limitW || tempH1 <= limitH)
                    {
                        this._BoundaryPoint.Width = this.rtf.Width;
                        this._BoundaryPoint.Height = this.rtf.Height + this.DragingBarHeight;
                    }
                    else
                    {

                        this._BoundaryPoint.Width = tempW1;
                        this._BoundaryPoint.Height = tempH1;
                        this.Width = this._BoundaryPoint.Width;
                        this.Height = this._BoundaryPoint.Height;

                    }
                    break;
                case PositionCorner.Bottom:
                    tempH1 = originH + dy;
                    if (tempH1 <= limitH)
                    {
                        this._BoundaryPoint.Height = this.rtf.Height + this.DragingBarHeight;
                    }
                    else
                    {
                        this._BoundaryPoint.Height = tempH1;
                        this.Height = this._BoundaryPoint.Height;

                    }
                    break;
            }

            // Runs for every corner, fallback or not, and re-derives the text box and bar from the
            // boundary so they keep the layout rule.
            this.rtf.Width = this._BoundaryPoint.Width;
            this.rtf.Height = this._BoundaryPoint.Height - this.DragingBarHeight;
            this.rtf.SetValue(Canvas.LeftProperty, 0.0);
            this.rtf.SetValue(Canvas.TopProperty, this.DragingBarHeight);
            this.DragingBar.Width = this._BoundaryPoint.Width;
            
        }
		#endregion
		#region DrawObject
		/// <summary>
		/// Reads the Type, Description and Rtf attributes that SaveObject writes. Each one must be
		/// present: Attribute returns null when it is missing, and reading Value then throws. Type
		/// goes through the property setter so the mode's colours and handlers are applied.
		/// </summary>
		public override void LoadXML(XElement el)
        {
            this.baseLoadXML(el);
			Type = el.Attribute("Type").Value;
			this._Description = el.Attribute("Description").Value;
			this._rtf = el.Attribute("Rtf").Value;
            // An empty formatter type after the base load falls back to "TextObject".
            if (string.IsNullOrEmpty(this._FormatterType))
            {
                this._FormatterType = "TextObject";
            }
        }
		/// <summary>
		/// Requires _rtf to be non-null, since Replace is called on it directly. Each doubled
		/// backslash is collapsed to one before the markup goes through MarginFilter into the text
		/// box; an empty string leaves the box's content untouched.
		/// </summary>
		public override void DrawObject()
		{
			string target = _rtf;      
		    target=target.Replace("\\\\","\\");         		
			if(target!="")
			{
				this.rtf.Xaml = target.MarginFilter();
			}
			// Border width and colour are read from the stored values here, so SetBorderWidth and
			// SetBorderColor take effect only when this or DrawObject1 runs.
			this.rtf.BorderThickness = new Thickness(this._PixelSize,this._PixelSize, this._PixelSize ,this._PixelSize);
			if(Type == "TextObject")
			{
				this.rtf.BorderBrush = DrawingTool.ColorParser(this._ForeColor);
				this.rtf.Background = new SolidColorBrush(Colors.Transparent);
			}
			// OBJ_H includes the bar, so the text box gets the remaining height below it,
			// following the same rule as the resize methods.
			this.rtf.Width = this.OBJ_W;
			this.rtf.Height = this.OBJ_H-this.DragingBarHeight;
			this.rtf.SetValue(Canvas.LeftProperty, 0.0);
            this.rtf.SetValue(Canvas.TopProperty, this.DragingBarHeight);
			this.DragingBar.Width = this.OBJ_W;
		}
		/// <summary>
		/// Only stores the width; it reaches the text box on the next DrawObject or DrawObject1.
		/// </summary>
		public override void SetBorderWidth(double w)
        {
            this._PixelSize = w;
        }

        public override void SetBorderStyle(string borderStyle)
        {

        }
		
        /// <summary>
        /// Stores the colour as an ARGB string, which ColorParser turns back into a brush in
        /// DrawObject1, and in DrawObject when Type is "TextObject".
        /// </summary>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
        	this._ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();
        }

		
		/// <summary>
		/// Applies the colour to the current selection only and refocuses the box; the shared
		/// PlayFunction values are not changed here.
		/// </summary>
		public void SetTextColor(SolidColorBrush textColor)
        {
        	this.rtf.Selection.ApplyPropertyValue(Inline.ForegroundProperty, textColor);
			this.rtf.Focus();
        }

        public void SetFontSize(double fontsize)
        {
        	this.rtf.Selection.ApplyPropertyValue(Inline.FontSizeProperty,fontsize);
			this.rtf.Focus();
		}

        public void SetFontFamily(FontFamily fontFamily)
        {
        	this.rtf.Selection.ApplyPropertyValue(Inline.FontFamilyProperty,fontFamily);
			this.rtf.Focus();
        }

        private void Rtf_GotFocus(object sender, System.EventArgs e)
        {
           
        }
        private void Rtf_LostFocus(object sender, System.EventArgs e)
        {
           
        }
		
		/// <summary>
		/// Writes the base info, then ShapeStyle, Type, Rtf and Description, which LoadXML reads
		/// back. Rtf is taken from the live text box rather than the _Rtf field, so edits since
		/// loading are kept. The local string named rtf hides the field, which is why the text box
		/// is reached through this.rtf.
		/// </summary>
		public XElement SaveObject()
        {
            XElement el = new XElement("WhiteboardObject");
            this.SaveObjectBaseInfo(el);
            // A null description is normalised to empty, because an XAttribute cannot be created
            // with a null value.
            if (string.IsNullOrEmpty(_Description)) { _Description = ""; }
            el.Add(new XAttribute("ShapeStyle", "Rectangle"));
            el.Add(new XAttribute("Type", this.type));
			string rtf = this.rtf.Xaml.ToString().MarginFilter();
			el.Add(new XAttribute("Rtf", rtf));
            el.Add(new XAttribute("Description", this._Description));
            return el;
        }
		
		/// <summary>
		/// Applies the stored markup and border the same way as DrawObject, but always uses the
		/// stored border colour and sets the text box size to zero.
		/// </summary>
		public void DrawObject1()
		{
			string target = _rtf;      
		    target=target.Replace("\\\\","\\");         		
			if(target!="")
			{
				this.rtf.Xaml = target.MarginFilter();
			}
			this.rtf.BorderThickness = new Thickness(this._PixelSize,this._PixelSize, this._PixelSize ,this._PixelSize);
			this.rtf.BorderBrush = DrawingTool.ColorParser(this._ForeColor);
			this.rtf.Width = 0;
			this.rtf.Height = 0;
		}
		
        /// <summary>
        /// Only records the coordinates in OBJ_X and OBJ_Y; no Canvas position is set here.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }
		
        public void SwitchSelectedStyle(bool isSelected)
        {
			
        }
		#endregion
	}
}
