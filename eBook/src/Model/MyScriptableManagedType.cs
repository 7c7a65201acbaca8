/*
 * Bridges the hosting web page's JavaScript and this Silverlight application in both directions.
 * The static CommandToWPF calls a page function, and the ScriptableMember methods are what page
 * script calls back into. Most incoming calls are forwarded to the running App
 * (Application.Current cast to App), to PlayFunction.CalvaVo, or to its eBookCommunication,
 * sometimes after Base64 decoding or string parsing. Shared static state lives in Config and
 * PlayFunction: the print and export dictionaries, connection state, attachment text boxes and the
 * selected object. The page's later callbacks, such as WPFgetBitmapByteSuccess or endExport, clear
 * or close what earlier steps left open.
 */
using eBook.Control;
using eBook.ServiceReference_NORRIVO;
using eBook.Utility;
using SocketLibrary;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.Linq;
using eBook.Resources;
namespace eBook.Model
{
	/// <summary>
	/// Has no fields, so every instance method acts only on static state in Config, PlayFunction,
	/// App and the HTML page; any instance behaves the same.
	/// </summary>
	public class MyScriptableManagedType
	{
		//此方法用於呼叫 Silverlight→Html
		public static void CommandToWPF(string commandName, object obj)
		{
			// A null object is sent as an empty string rather than being serialized, so the page
			// must treat "" as "no payload".
			if (obj != null)
			{
				// Base64格式
				HtmlPage.Window.Invoke("CommandToWPF", commandName, Utilities.Serialize(obj));
			}
			else
			{
				HtmlPage.Window.Invoke("CommandToWPF", commandName, "");
			}
		}
		[ScriptableMember]
		//此方法用於呼叫 Html→Silverlight
		public void CommandFromWPF(string commandName, string objectBase64String)
		{
			if (Config.DebugMessageBoxEnable)
				MessageBox.Show(commandName + " " + objectBase64String);
			// The Base64 payload is not decoded here; it is posted under the key
			// "ObjectBase64String", with commandName as the notification name, so each observer
			// decodes it.
			Dictionary<string, object> pageState = new Dictionary<string, object>();
			// 以bae64字串傳遞object
			pageState.Add("ObjectBase64String", objectBase64String);
			SocketLibrary.NotificationCenter.defaultCenter.postNotification(this, commandName, pageState);
		}

		// - 依舊通用
		[ScriptableMember]
		public void StartLoadXML()
		{
			if (Config.DebugMessageBoxEnable)
				MessageBox.Show("StartLoadXML");
			// If the Application is not an App, LoadXml is skipped and an error box is shown
			// instead.
			App currentApp = Application.Current as App;
			if (currentApp != null)
			{
				currentApp.LoadXml();
			}
			else
			{
				MessageBox.Show("error : no app error");
			}
			if (Config.DebugMessageBoxEnable)
				MessageBox.Show("StartLoadXML finish");
		}

		// - general
		[ScriptableMember]
		public void Slct(String strmsg)
		{
			// Throws FormatException if strmsg is not valid Base64, before anything reaches the
			// communication object.
			Byte[] data = Convert.FromBase64String(strmsg);
			PlayFunction.CalvaVo.eBookCommunication.DataArise(data);
		}

		// - general
		[ScriptableMember]
		public void Slct2(String strmsg)
		{
			Byte[] data = Convert.FromBase64String(strmsg);
			PlayFunction.CalvaVo.eBookCommunication.DataArise2(data);
		}

		[ScriptableMember]
		public void SlctBookSyncMessage(String BookSyncMessageStr)
		{
			// Unlike Slct, the message string is passed straight to the string overload of
			// DataArise without Base64 decoding.
			PlayFunction.CalvaVo.eBookCommunication.DataArise(BookSyncMessageStr);
		}

		[ScriptableMember]
		public void SetWebServiceHost(string HostUrl)
		{
			// If Application.Current is not an App, the host URL is silently ignored.
			App currentApp = Application.Current as App;
			if (currentApp != null)
			{
				currentApp.setExternalHostURL(HostUrl);
			}
		}

		// -------------
		[ScriptableMember]
		public void SetData(string str)
		{
			App currentApp = Application.Current as App;
			if (currentApp != null)
			{
				currentApp.SetData(str);
			}
		}

		// -------------
		[ScriptableMember]
		public void LoadNoteXML(string str)
		{
			PlayFunction.CalvaVo.eBookCommunication.NoteDataArise(str);
		}

		// -------------
		[ScriptableMember]
		public void SaveNoteXMLSuccessful()
		{
			PlayFunction.CalvaVo.eBookCommunication.SaveNoteXMLSuccessful();
		}

		// -------------
		[ScriptableMember]
		public void WPFgetBitmapByteSuccess(string page)
		{
			// The page reports one finished page image here, and its entry is removed from
			// printedDic. Int32.Parse throws FormatException for a non-numeric page such as "3a".
			if (Config.printedDic != null && Config.printedDic.ContainsKey(Int32.Parse(page)))
			{
				Config.printedDic.Remove(Int32.Parse(page));
			}
		}
		// -------------
		[ScriptableMember]
		public void endPrint()
		{
			// Both endPrint and CancelPrint hide the printing overlay; they differ only in the
			// message shown.
			MessageBox.Show("列印完成");
			PlayFunction.CalvaVo.inPrintingGrid.Visibility = Visibility.Collapsed;
		}
		// -------------
		[ScriptableMember]
		public void CancelPrint()
		{
			MessageBox.Show("取消列印");
			PlayFunction.CalvaVo.inPrintingGrid.Visibility = Visibility.Collapsed;
		}

		// -------------
		[ScriptableMember]
		public void WPFgetExportImageStrSuccess(string fileName)
		{
			// Removes the exported image from exportImgDic once the page reports it has been
			// received; unknown names are ignored.
			if (Config.exportImgDic != null && Config.exportImgDic.ContainsKey(fileName))
			{
				Config.exportImgDic.Remove(fileName);
			}
		}

		// -------------
		[ScriptableMember]
		public void endExport(string state)
		{
			// Only the exact string "1" counts as success; any other value, including null, shows
			// the failure message. Both branches close the progress control and the export board.
			if (state == "1")
			{
				MessageBox.Show("寄送完成");
				PlayFunction.CalvaVo.progressControl.Close();
				PlayFunction.CalvaVo.fileExportBoard.Close();
			}
			else
			{
				MessageBox.Show("寄送失敗");
				PlayFunction.CalvaVo.progressControl.Close();
				PlayFunction.CalvaVo.fileExportBoard.Close();
			}
		}
		// -------------
		[ScriptableMember]
		public void FeedNoteList(string xmlstr)
		{
			PlayFunction.CalvaVo.FeedNoteList(xmlstr);
		}

		[ScriptableMember]
		public void DeleteSelectedNoteSuccess()
		{
			try
			{
				// Asks the page to rebuild its note list after a deletion; any exception from the
				// script call is swallowed.
				HtmlPage.Window.Invoke("getNoteList");
			}
			catch (Exception)
			{
			}

		}

		// -------------
		[ScriptableMember]
		public void exportProgress(string title,string progress)
		{
			// progress must be an integer string, for example "45"; otherwise Int32.Parse throws
			// before setProgress runs.
			PlayFunction.CalvaVo.progressControl.setProgress(title, Int32.Parse(progress));
		}
		// -------------
		[ScriptableMember]
		public void SetBookPath(string bookpath)
		{
			if (Config.DebugMessageBoxEnable)
				MessageBox.Show("SetBookPath");
			App currentApp = Application.Current as App;
			if (currentApp != null)
			{
				currentApp.SetBookPath(bookpath);
			}
			else
			{
				MessageBox.Show("error : currentapp is null");
			}
		}

		// -------------
		[ScriptableMember]
		public void SetXMLContent(String strmsg, String bookpath, String lang)
		{
			if (Config.DebugMessageBoxEnable)
				MessageBox.Show("SetXMLContent");
			App currentApp = Application.Current as App;
			if (currentApp != null)
			{
				currentApp.SetXMLContent(strmsg, bookpath, lang);
			}
			else
			{
				MessageBox.Show("error : currentapp is null");
			}
			if (Config.DebugMessageBoxEnable)
				MessageBox.Show("SetXMLContent finish");
		}

		[ScriptableMember]
		public void SetBookmarkXMLContent(String strmsg, String bookpath, String lang)
		{
			if (Config.DebugMessageBoxEnable)
				MessageBox.Show("SetBookmarkXMLContent");
			App currentApp = Application.Current as App;
			if (currentApp != null)
			{
				currentApp.SetBookmarkXMLContent(strmsg, bookpath, lang);
			}
			else
			{
				MessageBox.Show("error : currentapp is null");
			}
			if (Config.DebugMessageBoxEnable)
				MessageBox.Show("SetBookmarkXMLContent finish");
		}
		// - general
		[ScriptableMember]
		public void SlctIs(String strmsg)
		{
			if(Config.DebugMessageBoxEnable) 
				MessageBox.Show("SlctIs");
			// Only "LostConnection" and "Connected" are acted on; any other string is ignored.
			switch (strmsg)
			{
				case "LostConnection":
					// The state is reset to None before the button image is redrawn, so the redraw
					// reflects the disconnected state.
					PlayFunction.SocketConnectState = PlayFunction.SocketConnectStates.None;
					CalvaVo.buttonImageControl.ChangeImage();

					break;
				case "Connected":
					PlayFunction.CalvaVo.eBookCommunication.Login();
					break;
			}
		}


		[ScriptableMember]
		public void getFilePath(string txt)
		{
			if (!string.IsNullOrEmpty(txt))
			{
				PlayFunction.AttachmentFilePath.Text = txt;
				// Splitting on '\\', '/' and '.' makes the last two pieces the name and the
				// extension. For example, "C:\docs\report.pdf" becomes
				// ["C:","docs","report","pdf"], giving "report.pdf".
				var s = PlayFunction.AttachmentFilePath.Text.Split(new[] { '\\', '/', '.' });
				// The file name box is filled only while it is empty, so a name the user already
				// typed is kept.
				if (string.IsNullOrEmpty(PlayFunction.AttachmentFileName.Text))
					//這種狀況下，不管是不是預設檔名，都把他丟進去，不然會沒有檔名與圖示
					PlayFunction.AttachmentFileName.Text = s[s.Length - 2] + "." + s[s.Length - 1];
			}
		}

		/// <summary>
		/// 改變附件路徑
		/// </summary>
		/// <param name="txt">路徑</param>
		[ScriptableMember]
		public void changeFilePath(string txt)
		{
			if (!string.IsNullOrEmpty(txt))
			{
				#region 改變附加檔案的路徑與檔名並更換圖示、其他額外的動作可在之後再加上去
				dynamic target = null;
				// Proceeds only when Config.OverPage is set and the selected object is an
				// AttachmentObjectV2; in every other case target stays null and the method
				// returns.
				if (Config.OverPage)
					if (PlayFunction.SelectedObject != null)
						target = PlayFunction.SelectedObject as AttachmentObjectV2;
				if (target == null)
					return;

				//設定新的路徑
				target.FilePath = txt;

				#region 解開路徑判斷檔名來源 並設定預設的附加物件名稱					
				var s = txt.Split(new[] { '\\', '/', '.' });
				// The derived name overwrites both the displayed text and FileName only while the
				// attachment still uses a default name.
				if (target.isDefaultFileName == true)
				{
					target._fileName.Text = s[s.Length - 2] + "." + s[s.Length - 1];
					target.FileName = s[s.Length - 2] + "." + s[s.Length - 1];
				}

				// GetExtension keeps the leading dot, for example ".pdf", which is appended
				// directly to the GUID below.
				target.FileType = System.IO.Path.GetExtension(txt);
				#endregion
				#region Copy 檔案至教材底下Resource
				string resourceFolder = System.IO.Path.Combine(Config.LocalStartupFolderPath, "Resource") + @"\";
				string newGuid = Guid.NewGuid().ToString();
				string newFilePath = "";
				string newRelativeFilePath = "";
				// Concatenating with "" turns a null FileType into an empty string. Without an
				// extension, the copied file is named by the bare GUID.
				if (string.IsNullOrEmpty("" + target.FileType) == false)//附件型態不為空
					newGuid = newGuid + target.FileType;
				// The copy into the Resource folder happens only when running from a local file.
				// In that case FilePath is replaced by a relative path beginning with
				// "*Resource\"; otherwise it keeps the absolute path passed in.
				if (Config.ApplicationRunningOn == LaunchFrom.LocalFile)
				{
					newFilePath = resourceFolder + newGuid;
					newRelativeFilePath = @"*Resource\" + newGuid;
					IO.CopyFile(target.FilePath, newFilePath); //更改的路徑複製到resource並把新的資料寫回去
					target.FilePath = newRelativeFilePath;
				}
				#endregion
				//圖示改變
				target.ChangeImage();
				// The icon and tooltip are refreshed last, so they reflect the final path, name
				// and type.
				target.setToolTip();
				#endregion
			}
		}

		//是否安裝應用法安
		[ScriptableMemberAttribute]
		public void exExist(bool i) { PlayFunction.IsexistExternalApp = i; }

		[ScriptableMember]
		public bool ReceiveCommand(ScriptObject source)
		{
			// An empty array returns false without running any command. A single entry is the
			// command alone; with more entries, the first is the command and RemoveAt(0) supplies
			// the second argument.
			string[] commands = source.ConvertTo<string[]>();
			if (commands.Count() < 1)
			{
				return false;
			}
			else if (commands.Count() == 1)
			{
				PlayFunction.CalvaVo.ConsoleCommand(commands[0]);
			}
			else
			{
				PlayFunction.CalvaVo.ConsoleCommand(commands[0], commands.RemoveAt(0));
			}
			return true;
		}
		[ScriptableMember]
		public bool ReceiveSingleCommand(string source)
		{
			PlayFunction.CalvaVo.ConsoleCommand(source);
			return true;
		}
		[ScriptableMember]
		public bool ReceiveHandsPositionCommand(double x1, double y1, double x2, double y2)
		{
			// Each coordinate is halved and scaled by the render size, so inputs from 0 to 2 map
			// across the whole area. For example, x1 = 1 with a width of 800 gives X = 400.
			Point p1 = new Point(x1 / 2.0 * PlayFunction.CalvaVo.RenderSize.Width, y1 / 2.0 * PlayFunction.CalvaVo.RenderSize.Height);
			Point p2 = new Point(x2 / 2.0 * PlayFunction.CalvaVo.RenderSize.Width, y2 / 2.0 * PlayFunction.CalvaVo.RenderSize.Height);
			Debug.WriteLine(p1.ToString() + " L:R " + p2.ToString());
			// A new TranslateTransform is created for the right hand rather than reusing the first
			// one, so the two hands keep separate positions.
			TranslateTransform tf = new TranslateTransform();
			tf.X = p1.X;
			tf.Y = p1.Y;
			PlayFunction.CalvaVo.LeftHand.RenderTransform = tf;
			PlayFunction.CalvaVo.LeftHand.Update();
			tf = new TranslateTransform();
			tf.X = p2.X;
			tf.Y = p2.Y;
			PlayFunction.CalvaVo.RightHand.RenderTransform = tf;
			PlayFunction.CalvaVo.RightHand.Update();
			return true;
		}

		[ScriptableMember]
		public bool SpeechRecognitionInput(string source)//透過後台辨識完的語音掘取文字資訊傳入
		{
			// Only the current slice's Motherboard is searched, and only
			// InteractiveTouchRectangleObjects that are direct children of a direct ImageSection
			// child receive the text.
			foreach (var ele in PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.CurrentProject.CurrentSliceIndex].Motherboard.Children)
			{
				if (ele is ImageSection)
				{
					foreach (var item in (ele as ImageSection).Children)
					{
						if (item is InteractiveTouchRectangleObject)
						{
							(item as InteractiveTouchRectangleObject).SpeechRecognitionInput(source);
						}
					}
				}
			}
			return true;
		}
		[ScriptableMember]
		public bool callvalue(ScriptObject a)
		{
			double[] b = a.ConvertTo<double[]>();
			double x, y, size;

			// Reads twenty triples of x, y and size: time 1 uses indexes 0–2 and time 20 uses
			// 57–59. The array must therefore hold at least 60 values or indexing throws.
			for (int time = 1; time < 20 + 1; time++)
			{
				x = b[(time - 1) * 3];
				y = b[(time - 1) * 3 + 1];
				size = b[(time - 1) * 3 + 2];
			}


			return true;
		}


		[ScriptableMember]
		public void AskTrackingLog()
		{
			// Does nothing unless Config.IsFurGallanex is set. The current slice is cast to
			// GeneralProcedureSlice, and the exported XML is passed as a string to the page's
			// SetTrackingLog.
			if (Config.IsFurGallanex)
			{
				var aProject = PlayFunction.CalvaVo.CurrentProject;
				XElement furRootElement = SingletonOperationRecorder.Instance.GALLANEXRecordEndAndExport(aProject.ProcedureList.ProcedureSlice[aProject.CurrentSliceIndex] as GeneralProcedureSlice);
				HtmlPage.Window.Invoke("SetTrackingLog", furRootElement.ToString());
			}
		}
		[ScriptableMember]
		public void sendReadRec()
		{
			Debug.WriteLine("SendReadRec");
			PlayFunction.CalvaVo.SendReadingRecord();
		}

		#region callbk  結束時呼叫silverlight傳送記錄並叫html離開瀏覽
		[ScriptableMemberAttribute]
		public void callbk()
		{
			// Recording is stopped and the practising user's ID and name are stamped on the record
			// before it is exported, so the uploaded record carries that account.
			SingletonOperationRecorder.Instance.StopRecording();

			SingletonOperationRecorder.Instance.SingleOperationRecord.UpdateLoginAccount(PlayFunction.PracticingUserID, PlayFunction.PracticingUserName);

			XElement doc = null;

			// With no web service URL, or no record to send, the page is told exitOK at once and
			// nothing is uploaded.
			if (!string.IsNullOrEmpty(Config.WebserviceURL))
			{
				doc = SingletonOperationRecorder.Instance.OperationRecordofThisTime();
				if (doc != null)
				{
					// Under Record_A, Record_B and Record_C, each SimMAGIC child whose name is in
					// the allowed list has its value encrypted, and every other child is queued
					// for removal. Because encodeList equals Status in each case, every kept field
					// is encrypted.
					if (Config.SaftyTransfer)
					{
						Security coder = new Security();
						List<string> Status = new List<string> { "LoginID", "MaterialID", "StartTime", "EndTime", "Status" };
						List<string> encodeList = new List<string> { "LoginID", "MaterialID", "StartTime", "EndTime", "Status" };
						List<XElement> removeList = new List<XElement>();
						var seterConf = doc.Descendants("Record_A").Descendants("DocumentElement").Descendants("SimMAGIC").Elements();
						foreach (var item in seterConf)
						{
							XElement setElement = item;

							if (!Status.Contains(setElement.Name.LocalName))
								removeList.Add(setElement);
							else
							{
								if (encodeList.Contains(setElement.Name.LocalName))
									setElement.Value = coder.Encrypt(setElement.Value);
							}
						}
						Status = new List<string> { "StepID", "KeyName", "InputAns", "Answer", "StepTime" };
						encodeList = new List<string> { "StepID", "KeyName", "InputAns", "Answer", "StepTime" };
						seterConf = doc.Descendants("Record_B").Descendants("DocumentElement").Descendants("SimMAGIC").Elements();
						foreach (var item in seterConf)
						{
							XElement setElement = item;

							if (!Status.Contains(setElement.Name.LocalName))
								removeList.Add(setElement);
							else
							{
								if (encodeList.Contains(setElement.Name.LocalName))
									setElement.Value = coder.Encrypt(setElement.Value);
							}
						}
						Status = new List<string>
						{   "StepID"
							,"StepName"
							, "KeyName"
							, "InputAns"
							, "Answer"
							, "StepTime"
						};
						encodeList = new List<string>
						{   "StepID"
							,"StepName"
							, "KeyName"
							, "InputAns"
							, "Answer"
							, "StepTime"
						};
						seterConf = doc.Descendants("Record_C").Descendants("DocumentElement").Descendants("SimMAGIC").Elements();
						foreach (var item in seterConf)
						{
							XElement setElement = item;

							if (!Status.Contains(setElement.Name.LocalName))
								removeList.Add(setElement);
							else
							{
								if (encodeList.Contains(setElement.Name.LocalName))
									setElement.Value = coder.Encrypt(setElement.Value);
							}
						}

						// Every Record_CONF element is dropped entirely from the uploaded
						// document.
						var confdata = doc.Descendants("Record_CONF");
						foreach (XElement setElement in confdata)
						{

							removeList.Add(setElement);
						}

						// Removal is deferred until all the lazy Descendants and Elements queries
						// have been enumerated, so the tree is not changed while it is being
						// walked.
						foreach (XElement item in removeList)
							item.Remove();
					}
					try
					{
						String url = Config.WebserviceURL;

						EndpointAddress ad = new EndpointAddress(url);
						// HTTPS URLs get transport security, and any other scheme uses no
						// security. An invalid URL throws here and is reported through FailandExit
						// by the catch below.
						BasicHttpBinding binding = new BasicHttpBinding(string.Equals(ad.Uri.Scheme, "https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
						SimServiceSoapClient wsClient = new SimServiceSoapClient(binding, ad);
						// The handler is attached before the async call starts. A service error is
						// passed to the page's FailandExit with the message; otherwise the page is
						// told exitOK.
						wsClient.InsertExamRecordXMLCompleted += (s, ee) =>
						{
							if (ee.Error != null)
							{
								HtmlPage.Window.Invoke("FailandExit", Localization.FailsToCommunicateWitThePlatform + ee.Error.Message);
								return;
							}
							Debug.WriteLine(ee.Result.ToString());
							HtmlPage.Window.Invoke("exitOK");
						};
						wsClient.InsertExamRecordXMLAsync(doc);
					}
					catch (Exception ex)
					{
						HtmlPage.Window.Invoke("FailandExit", Localization.FailsToCommunicateWitThePlatform + ex.Message);
					}
				}
				else
					HtmlPage.Window.Invoke("exitOK");
			}
			else
				HtmlPage.Window.Invoke("exitOK");
		}
		#endregion

		#region 錄音

		[ScriptableMember]
		public void wpfReallyStart()
		{
			PlayFunction.CalvaVo.MusicRecodeControl.wpfReallyStart();
		}

		[ScriptableMember]
		public void musicRecodingState(string isSuccess, string XFileName)
		{
			PlayFunction.CalvaVo.silverlightWirteLog("get musicRecodingState isSuccess=" + isSuccess + " XFileName=" + XFileName);
			try
			{
				// bool.Parse accepts only "True" or "False" in any letter case. Anything else
				// throws, and the catch shows the exception message.
				bool success = bool.Parse(isSuccess);
				if (success)
				{
					// On success the recorded file is added as an object and the recorder is reset
					// before the success message is shown.
					PlayFunction.CalvaVo.MusicRecodeControl.addObject(XFileName);
					PlayFunction.CalvaVo.MusicRecodeControl.reset();
					PlayFunction.CalvaVo.showAnimationMessageBox(Localization.RecodingSuccess);
				}
				else
				{
					PlayFunction.CalvaVo.showAnimationMessageBox(Localization.RecodingFailed);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("musicRecodingState " + ex.Message);
			}
		}
		#endregion

		#region Vote
		[ScriptableMemberAttribute]
		public void rebackVoteAnswer(string isSuccess)
		{
			// The busy indicator is cleared first, so it stops in both outcomes, and also when
			// bool.Parse below throws on a non-boolean string.
			PlayFunction.CalvaVo.BusyBar.IsBusy = false;//取消轉圈選項

			bool success = bool.Parse(isSuccess);
			if (success)
			{
				PlayFunction.CalvaVo.AnswerOptionsControl.Visibility = Visibility.Collapsed;
				HtmlPage.Window.Invoke("ShowVoteResult");
			}
			else
			{
				MessageBox.Show("Vote failed!");
			}
		}
		#endregion

		#region 開啟quiz功能

		[ScriptableMemberAttribute]
		public void StartQuiz(string parameter)
		{
			StartQuiz stq = new StartQuiz();
			stq.Show();
		}
		#endregion

		#region 是否能夠連接 變更 連接鈕的圖示

		[ScriptableMemberAttribute]
		public void ChangConnectButtonImage(string SyncState)
		{
			PlayFunction.SocketConnectStates result = PlayFunction.SocketConnectStates.None;
			// TryParse ignores case, and its return value is not checked; on failure it sets
			// result to the enum's default value.
			Enum.TryParse(SyncState, true, out result);
			PlayFunction.SocketConnectState = result;
			PlayFunction.CalvaVo.ChangeConnectButtonImage();
		}
		#endregion

		#region 倒數計時
		/// <summary>
		/// 倒數計時指令
		/// </summary>
		[ScriptableMemberAttribute]
		public void SendCountdownCommand(string parameter)
		{
			Utilities.Log(string.Format("SendCountdownCommand: {0} CurrentRoomID = {1}", parameter, Config.RoomID));

			// The parameter has the form "key:roomID,flag,seconds". For example,
			// "TimeAlert:R1,1,30" gives key TimeAlert, roomID R1, isPassTime true and time 30. A
			// missing ':' or fewer than three values throws.
			var key = parameter.Split(':')[0];//指令
			var value = parameter.Split(':')[1];//資料

			var values = value.Split(',');
			var roomID = values[0];//這次的roomID
			var isPassTime = values[1].Equals("1");//是否為做過時間
			var time = int.Parse(values[2]);//時間

			//若roomID不是自己學生的roomID，就不動作
			if (roomID != Config.RoomID) return;

			var clock = new CountdownClock();
			var message = new PopupMessage();

			// Commands for other rooms return before this point. TimeStart and TimeAdjust only
			// show the clock, TimeAlert also pops a message, TimeStop closes the clock, and
			// unknown keys do nothing.
			switch (key)
			{
				case "TimeAlert":
					clock.Show(time, isPassTime);
					var msg = Localization.ResourceManager;
					// A true isPassTime selects the "RemainTimeSeconds" format, and false selects
					// "PassTimeSeconds"; time fills the format's first placeholder.
					var format = isPassTime ? msg.GetString("RemainTimeSeconds") : msg.GetString("PassTimeSeconds");
					message.Show(string.Format(format, time));
					break;
				case "TimeStart":
				case "TimeAdjust":
					clock.Show(time, isPassTime);
					break;
				case "TimeStop":
					clock.Close();
					message.Show("結束");
					break;
				default:
					break;
			}
		}
		#endregion

		[ScriptableMember]
		public void SaveNote()//呼叫此Function儲存筆記
		{
			PlayFunction.CalvaVo.SaveFunction();
		}

		[ScriptableMember]
		public void GetSearchTextData()
		{
		}
	}
}
