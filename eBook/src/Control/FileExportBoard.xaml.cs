/*
 * Lets the user type an email address and export the marked pages of the current project as JPEG
 * images that are handed, page by page, to script functions in the hosting browser page. An export
 * starts by announcing the email, counting the visible thumbnail note marks and arming a one-shot
 * timer. It then walks the project's slices with nextPageEvent: a marked page that is already
 * loaded is rendered and sent at once, while one that is not loaded is sent later from
 * LoadAndExport when its load event fires. exportEnd runs after the last slice, and isTerminate
 * can stop the walk before any later page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using eBook.Model;
using static eBook.Model.PlayFunction;
using eBook.Utility;


namespace eBook.Control
{
	public partial class FileExportBoard : ChildWindow
	{
		#region import , Export

		/// <summary>
		/// Invoked by CloseBoard_Click with no null check, so a handler must be attached before the
		/// close button can be clicked.
		/// </summary>
		public EventHandler OnClosed;
		public EventHandler OnWindowMoved;

		/// <summary>
		/// Set to true by DargingBar_MouseLeftButtonDown; the handlers that move the window are not
		/// in this file.
		/// </summary>
		public bool isDragger;
		public bool isMouseCaptured;
		/// <summary>
		/// Taken from GetPosition(null), so both coordinates are measured from the root visual, not
		/// from the bar.
		/// </summary>
		public double mouseVerticalPosition;
		public double mouseHorizontalPosition;

		//variable about Corner image
		public ImageSource TROutImageSource;
		/// <summary>
		/// Each corner has an Out and an In image; initialImage loads the "_1" file into the In
		/// field of the pair.
		/// </summary>
		public ImageSource TRInImageSource;

		public ImageSource TLOutImageSource;
		public ImageSource TLInImageSource;

		public ImageSource DROutImageSource;
		public ImageSource DRInImageSource;

		public ImageSource DLOutImageSource;
		public ImageSource DLInImageSource;

		private BackgroundWorker worker;
		/// <summary>
		/// Number of visible note marks counted when an export starts; sendImageToWPF divides by it
		/// to get the progress percentage.
		/// </summary>
		private int totalNotePages;
		private int currentConvertPageCount;


		public FileExportBoard()
		{
			InitializeComponent();
			this.isDragger = false;
			this.initialImage();	//load corner image

		}

		public Grid layoutRoot
		{
			get { return this.LayoutRoot; }
			set { this.LayoutRoot = value; }
		}

		public Grid dargingBar
		{
			get { return this.DargingBar; }
			set { this.DargingBar = value; }
		}

		public void initialImage()
		{
			string path = "/eBook;component/Images/Q/DrawindBoardTR.png";
			this.TROutImageSource = new BitmapImage(new Uri(path, UriKind.Relative));
			path = "/eBook;component/Images/Q/DrawindBoardTR_1.png";
			this.TRInImageSource = new BitmapImage(new Uri(path, UriKind.Relative));

			path = "/eBook;component/Images/Q/DrawindBoardTL.png";
			this.TLOutImageSource = new BitmapImage(new Uri(path, UriKind.Relative));
			path = "/eBook;component/Images/Q/DrawindBoardTL_1.png";
			this.TLInImageSource = new BitmapImage(new Uri(path, UriKind.Relative));

			path = "/eBook;component/Images/Q/DrawindBoardDR.png";
			this.DROutImageSource = new BitmapImage(new Uri(path, UriKind.Relative));
			path = "/eBook;component/Images/Q/DrawindBoardDR_1.png";
			this.DRInImageSource = new BitmapImage(new Uri(path, UriKind.Relative));

			path = "/eBook;component/Images/Q/DrawindBoardDL.png";
			this.DLOutImageSource = new BitmapImage(new Uri(path, UriKind.Relative));
			path = "/eBook;component/Images/Q/DrawindBoardDL_1.png";
			this.DLInImageSource = new BitmapImage(new Uri(path, UriKind.Relative));
		}

		private void CloseBoard_Click(object sender, RoutedEventArgs e)
		{
			OnClosed(this, System.EventArgs.Empty);			//event wire close
		}


		public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
		{
			Grid senderGrid = sender as Grid;						//sender
			this.mouseVerticalPosition = args.GetPosition(null).Y;	//mouse position y
			this.mouseHorizontalPosition = args.GetPosition(null).X;	//mouse position x
			this.isMouseCaptured = true;								//called back capture mouse 
			// Capturing the mouse keeps move and release events coming to the bar even when the
			// pointer leaves it during a drag.
			senderGrid.CaptureMouse();								//sender capture mouse

		}


		private void EmailTextBlock_TextChanged(object sender, RoutedEventArgs e)
		{
			if (String.IsNullOrEmpty(this.EmailTextBlock.Text)) // hide/show the hint text box based on empty/non-empty content of the main editable text box
			{
				this.EmailTextBlockHint.Visibility = System.Windows.Visibility.Visible;
			}
			else
			{
				this.EmailTextBlockHint.Visibility = System.Windows.Visibility.Collapsed;
			}
		}


		private void BtnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.Close();
		}

		private void SendButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			MyScriptableManagedType.CommandToWPF("OpenWebBrowser", "http://203.0.113.111/PDF/index.aspx");
		}

		#endregion

		#region Export
	

		/// <summary>
		/// Checked before each page and again in exportEnd; setting it to true stops the walk and
		/// calls the browser's stopExport function instead of startExport.
		/// </summary>
		public Boolean isTerminate = false;
		/// <summary>
		/// Shared by every render in this class; startExportByWPF sets it to a 2x scale, so a page
		/// 400 pixels wide is encoded 800 pixels wide.
		/// </summary>
		ScaleTransform ts1 = new ScaleTransform();
		int currentSlice = 0;
		/// <summary>
		/// Reused for every page that is already loaded; its Source is replaced before each send.
		/// </summary>
		Image img = new Image();	
		eBook.Model.IProject currentProject; 
		/// <summary>
		/// Kept between pages, so a marked page with no ImageSection is sent under the previous
		/// page's file name.
		/// </summary>
		string currentImageSectionImageFileName;
		public void startExportByWPF()
		{
			// With no email, a message is shown and nothing else happens, so the previous export's
			// state is left as it was.
			if (String.IsNullOrEmpty(EmailTextBlock.Text))
			{
				MessageBox.Show("請輸入Email");
				return;
			}		
			ts1.ScaleX = 2;
			ts1.ScaleY = 2;
			
			currentProject = eBook.Model.PlayFunction.CalvaVo.GetCurrentProject();
			isTerminate = false;
			GlobalSetting.isExporting = true;		

		    currentSlice = 0;

			if (Config.exportImgDic == null) Config.exportImgDic = new Dictionary<string, string>();
			Config.exportImgDic.Clear();
				


			#region progress
			if (Model.PlayFunction.CalvaVo.progressControl == null)
			{
				Model.PlayFunction.CalvaVo.progressControl = new ProgressControl();
			}
			Model.PlayFunction.CalvaVo.progressControl.Show();
			#endregion
			#region send email
			try
			{
				System.Windows.Browser.HtmlPage.Window.Invoke("startExportPrepare", new object[] { EmailTextBlock.Text });
			}
			catch (Exception thrownException)
			{
				eBook.Utility.Utilities.Log(thrownException.Message + thrownException.StackTrace);
			}

		

			#endregion

			#region send images

			totalNotePages = 0;
			currentConvertPageCount = 0;
		
			Model.PlayFunction.CalvaVo.progressControl.setProgress("壓縮檔案中", 0);
			// Only visible marks count, so totalNotePages matches the number of pages
			// nextPageEvent will send.
			foreach (Image img in eBook.Model.PlayFunction.CalvaVo.NoteMarskOnThumb)
			{
				if (img.Visibility == Visibility.Visible) totalNotePages = totalNotePages + 1;
			}

			DispatcherTimer myDispatcherTimer = new DispatcherTimer();  // Create it
			myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 500); // Set time and the interval between each "tick"
			// The timer fires once, because the tick stops it before starting the page walk, so
			// nextPageEvent runs half a second after setup.
			myDispatcherTimer.Tick += (ssender, ee) =>
			{    // do this whenever the time between ticks has elapsed -- ssender is the DispatcherTimer, ee is the EventArgs
				myDispatcherTimer.Stop();
				nextPageEvent();
			};
			myDispatcherTimer.Start();
			#endregion
		}

		/// <summary>
		/// Continuation for a page whose media had to be loaded: it renders the loaded board,
		/// unhooks itself so a later load of the same board does not trigger another export,
		/// releases the media and moves on to the next slice.
		/// </summary>
		private void LoadAndExport(object sender, EventArgs e)
		{
			sendImageToWPF(sender as FrameworkElement, currentImageSectionImageFileName);

			DefaultMotherboard d = sender as DefaultMotherboard;
			if (d != null)
			{
				d.ImageLoadedEvent -= new EventHandler(LoadAndExport);
				d.ReleaseMedia();
			}
			
			currentSlice = currentSlice + 1;
			nextPageEvent();
		}
		private void nextPageEvent()
		{
			if (isTerminate)
			{
				try
				{
					System.Windows.Browser.HtmlPage.Window.Invoke("stopExport");
				}
				catch (Exception thrownException)
				{
					eBook.Utility.Utilities.Log(thrownException.Message + thrownException.StackTrace);
				}
				return;
			
			}
			// Each slice is handled once, and each branch either recurses into the next slice or
			// leaves the walk waiting on a board's load event.
			if (currentSlice < currentProject.ProcedureList.ProcedureSlice.Count)
			{

				eBook.Model.IProcedureSlice procedureSlice = currentProject.ProcedureList.ProcedureSlice[currentSlice];
				// The slice's SliceIndex selects its thumbnail note mark; only slices whose mark
				// is visible are exported.
				if (Model.PlayFunction.CalvaVo.NoteMarskOnThumb[((eBook.Model.GeneralProcedureSlice)procedureSlice).SliceIndex].Visibility == System.Windows.Visibility.Visible)
				{

					eBook.Model.DefaultMotherboard defaultMotherboard = procedureSlice.Motherboard as eBook.Model.DefaultMotherboard;

					// Only the first ImageSection among the board's children gives the file name.
					foreach (FrameworkElement frameworkElement in defaultMotherboard.Children)
					{
						if (frameworkElement is eBook.Model.ImageSection)
						{
							currentImageSectionImageFileName = ((eBook.Model.ImageSection)frameworkElement).ImageFileName;
							break;
						}
					}

					// Two marked pages may share a file name. A page with no
					// ImageSection keeps the name found on the previous page.
					if (currentImageSectionImageFileName != null) Config.exportImgDic[currentImageSectionImageFileName] = ""; 
					// An unloaded board must be shown and loaded before it can be rendered; the
					// walk resumes in LoadAndExport, not here.
					if (!defaultMotherboard.hasLoadMedia)
					{
						defaultMotherboard.ImageLoadedEvent += new EventHandler(LoadAndExport);
						defaultMotherboard.Visibility = System.Windows.Visibility.Visible;
						defaultMotherboard.LoadMedia();
					}
					else
					{
						defaultMotherboard.Visibility = System.Windows.Visibility.Visible;
						// The board is rendered into the shared img element and sent through the
						// same path as the boards loaded later.
						img.Source = new WriteableBitmap(procedureSlice.Motherboard as FrameworkElement, ts1);
						sendImageToWPF(img, currentImageSectionImageFileName);
						currentSlice = currentSlice + 1;
						nextPageEvent();
					}
				}
				else
				{

					currentSlice = currentSlice + 1;
					nextPageEvent();

					
				}
			}
			else
			{

				exportEnd();
			}
		}

		private void exportEnd()
		{
			if (isTerminate)
			{
				try
				{
					System.Windows.Browser.HtmlPage.Window.Invoke("stopExport");
				}
				catch (Exception thrownException)
				{
					eBook.Utility.Utilities.Log(thrownException.Message + thrownException.StackTrace);
				}
				return;

			}
			// The flag is cleared here, so a second call after the same export does not call
			// startExport again.
			if (GlobalSetting.isExporting)
			{
				GlobalSetting.isExporting = false;
				System.GC.Collect();


				while (Config.exportImgDic.Count > 0)
				{
					if (Config.exportImgDic.Count == 0)
					{
						break;
					}
				}
				try
				{
					System.Windows.Browser.HtmlPage.Window.Invoke("startExport");
				}
				catch (Exception thrownException)
				{
					eBook.Utility.Utilities.Log(thrownException.Message + thrownException.StackTrace);
				}


			}
		}
		/// <summary>
		/// Renders the element at the shared scale, encodes it as JPEG, converts the bytes to
		/// Base64 and passes the text with the file name to the page's fileExportImageStr function,
		/// updating progress first. For example, the third page of four gives (int)(3/4*100) = 75.
		/// </summary>
		public void sendImageToWPF(FrameworkElement frameworkElement, String fileName)
		{
			#region Send to Server

			WriteableBitmap wBitmap = new WriteableBitmap(frameworkElement, ts1);
			Stream flux;
			flux = new System.IO.MemoryStream();
			EncodeJpeg(wBitmap, flux);

			byte[] stockBytes = ReadFully(flux);
			flux.Flush();
			flux.Close();
		
			string strResult = Convert.ToBase64String(stockBytes, 0, stockBytes.Length);
			currentConvertPageCount+=1;
			int progressValue = (int)((float)currentConvertPageCount/(float)totalNotePages*100);
			Model.PlayFunction.CalvaVo.progressControl.setProgress("壓縮檔案中", progressValue);
			try
			{
				System.Windows.Browser.HtmlPage.Window.Invoke("fileExportImageStr", new object[] { fileName, strResult });
				strResult = string.Empty;
			}
			catch (Exception thrownException)
			{
				eBook.Utility.Utilities.Log(thrownException.Message + thrownException.StackTrace);
			}

			#endregion
		}

		/// <summary>
		/// Copies each pixel's red, green and blue bytes into three per-channel arrays indexed [x,
		/// y] and encodes them with quality 100. The alpha byte is dropped. The bitmap passed in is
		/// cleared afterwards, so callers cannot reuse its pixels.
		/// </summary>
		public static void EncodeJpeg(WriteableBitmap bmp, Stream destinationStream)
		{
			
			int w = bmp.PixelWidth;
			int h = bmp.PixelHeight;
			int numComponents = 3; // rgb;

			byte[][,] raster = new byte[numComponents][,];
			for (int i = 0; i < numComponents; i++)
			{
				raster[i] = new byte[w, h];
			}

			for (int posY = 0; posY < h; posY++)
			{
				for (int posX = 0; posX < w; posX++)
				{
					// Pixels is stored row by row, so row posY starts at w * posY.
					var pixel = bmp.Pixels[w * posY + posX];

					// The byte casts keep the low eight bits, so shifts of 16, 8 and 0 give red,
					// green and blue from an ARGB value.
					raster[0][posX, posY] = (byte)(pixel >> 16);
					raster[1][posX, posY] = (byte)(pixel >> 8);
					raster[2][posX, posY] = (byte)pixel;
				}
			}

			bmp.Clear();
			bmp = null;

			var cm = new FluxJpeg.Core.ColorModel { colorspace = FluxJpeg.Core.ColorSpace.RGB };
			var img2 = new FluxJpeg.Core.Image(cm, raster);
			var encoder = new FluxJpeg.Core.Encoder.JpegEncoder(img2, 100, destinationStream);
			encoder.Encode();

		}

		public static byte[] ReadFully(Stream input)
		{
			// EncodeJpeg leaves the stream position at the end, so it has to be rewound or nothing
			// would be read.
			input.Seek(0, SeekOrigin.Begin);
			// Copies in 16 KB chunks until Read returns 0, so an empty stream gives an empty
			// array.
			byte[] buffer = new byte[16 * 1024];
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				int read;
				while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
				{
					ms.Write(buffer, 0, read);
				}
				return ms.ToArray();
			}
		}

		private void BtnExport_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			startExportByWPF();
		}



		#endregion

	}
}
