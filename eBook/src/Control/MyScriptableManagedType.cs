/*
 * Exposes methods that browser script can call into this Silverlight control to set attachment
 * file paths and to finish a session. getFilePath writes a path into the shared PlayFunction text
 * boxes. changeFilePath updates the attachment object currently selected on the page and, when
 * running from a local file, copies the file into a Resource folder. callbk stops the operation
 * recorder and may strip and encrypt parts of the record. It then sends the record to the
 * configured web service and always ends by calling either "exitOK" or "FailandExit" in the page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Browser;
using System.ServiceModel;
using System.Diagnostics;
using System.Xml.Linq;

using eBook.Model;
using eBook.Utility;

namespace eBook.Control
{
    public class MyScriptableManagedType
    {
        #region Methods
        /// <summary>
        /// Stores the path in PlayFunction.AttachmentFilePath and fills AttachmentFileName only
        /// when it is still empty, so a name the user already typed is kept. The name is the last
        /// two pieces of the split path: "C:\docs\report.pdf" splits into C:, docs, report, pdf and
        /// gives "report.pdf".
        /// </summary>
        [ScriptableMember]
        public void getFilePath( string txt )
        {
            if ( !String.IsNullOrEmpty( txt ) )
            {
                PlayFunction.AttachmentFilePath.Text = txt;
                var p = PlayFunction.AttachmentFilePath.Text.Split( new char[] { '\\', '/', '.' } );
                if ( String.IsNullOrEmpty( PlayFunction.AttachmentFileName.Text ) )
                    PlayFunction.AttachmentFileName.Text = p[ p.Length - 2 ] + "." + p[ p.Length - 1 ];
            }
        }


        /// <summary>
        /// Does nothing unless Config.OverPage is set and the selected object is an
        /// AttachmentObjectV2; attObj is dynamic, so member names below are resolved only at run
        /// time.
        /// </summary>
        [ScriptableMember]
        public void changeFilePath( String txt )
        {
            if ( !String.IsNullOrEmpty( txt ) )
            {
                dynamic attObj = null;
                if ( Config.OverPage )
                    if ( PlayFunction.SelectedObject != null )
                        attObj = PlayFunction.SelectedObject as AttachmentObjectV2;

                if ( attObj == null )
                    return;

                attObj.FilePath = txt;

                var _path = txt.Split( new char[] { '\\', '/', '.' } );

                // The display name follows the new file only while the attachment still uses its
                // default name, built from the last two path pieces as in getFilePath.
                if ( attObj.isDefaultFileName == true ) // 預設名稱
                {
                    attObj._fileName.Text = _path[ _path.Length - 2 ] + "." + _path[ _path.Length - 1 ];
                    attObj.FileName = _path[ _path.Length - 2 ] + "." + _path[ _path.Length - 1 ];
                }
                // Path.GetExtension keeps the leading dot, e.g. ".pdf", so it can be appended
                // straight to the GUID below; a path with no extension gives an empty type and a
                // bare GUID name.
                attObj.FileType= Path.GetExtension(txt);
           

                string _rf = Path.Combine( Config.LocalStartupFolderPath, @"Resource" ) + @"\";
                // A fresh GUID per call gives each copied resource its own file name, so two
                // attachments with the same original name do not overwrite each other.
                string _filename = Guid.NewGuid().ToString();
                string _auxPath = "";
                string _localPath = "";

                if ( !String.IsNullOrEmpty( attObj.FileType ) )
                    _filename = _filename + attObj.FileType;

                // Only a local launch copies the file into the startup folder's Resource
                // directory; FilePath is then set to the "*Resource\" form instead of the original
                // absolute path. Other launch modes keep the path as given.
                if ( Config.ApplicationRunningOn == LaunchFrom.LocalFile )
                {
                    _auxPath = _rf + _filename;
                    _localPath = @"*Resource\" + _filename;

                    IO.CopyFile( attObj.FilePath, _auxPath );
                    attObj.FilePath = _localPath;
                }

                // Called after FilePath, FileName and FileType are set, so both calls see the
                // updated values.
                attObj.ChangeImage();
                attObj.setToolTip();
            }
        }

        /// <summary>
        /// Ends a practice session: the recorder is stopped and tagged with the practicing user
        /// before the record is read. With no web service URL, or no record, the page goes straight
        /// to "exitOK".
        /// </summary>
        [ScriptableMember]
        public void callbk()
        {


            SingletonOperationRecorder.Instance.StopRecording();

            SingletonOperationRecorder.Instance.SingleOperationRecord.UpdateLoginAccount( PlayFunction.PracticingUserID, PlayFunction.PracticingUserName );

            XElement _ope = null;
            if ( !String.IsNullOrEmpty( Config.WebserviceURL ) )
            {
                _ope = SingletonOperationRecorder.Instance.OperationRecordofThisTime();

                if ( _ope != null )
                {

                    // With safe transfer on, each SimMAGIC child under Record_A, Record_B and
                    // Record_C is kept and has its value encrypted if its name is in that
                    // section's list; any other child is removed. Record_CONF is dropped entirely.
                    if ( Config.SaftyTransfer == true )
                    {
                        var sec = new Security();

                        var _NoEncryptTags = new List<string>()
                        {
                            "LoginID",
                            "MaterialID",
                            "StartTime",
                            "EndTime",
                            "Status"
                        };

                        var _needEncryptTags = new List<string>()
                        {
                            "LoginID",
                            "MaterialID",
                            "StartTime",
                            "EndTime",
                            "Status"
                        };

                        // Elements are only collected here and removed after all loops, because
                        // removing them while Descendants/Elements is still being enumerated would
                        // disturb the iteration.
                        var del = new List<XElement>();
                        foreach ( var el in _ope.Descendants( "Record_A" ).Descendants( "DocumentElement" ).Descendants( "SimMAGIC" ).Elements() )
                        {
                            var _tmpel = el;
                            if ( !_NoEncryptTags.Contains( _tmpel.Name.LocalName ) )
                                del.Add( _tmpel );
                            else
                            {
                                if ( _needEncryptTags.Contains( _tmpel.Name.LocalName ) )
                                    _tmpel.Value = sec.Encrypt( _tmpel.Value );
                            }
                        }

                        _NoEncryptTags = new List<string>()
                        {   
                            "StepID",
                            "KeyName",
                            "InputAns",
                            "Answer",
                            "StepTime"
                        };
                        _needEncryptTags = new List<string>()
                        {   
                            "StepID",
                            "KeyName",
                            "InputAns",
                            "Answer",
                            "StepTime"
                        };

                        foreach ( var el in _ope.Descendants( "Record_B" ).Descendants( "DocumentElement" ).Descendants( "SimMAGIC" ).Elements() )
                        {
                            var _tmpel = el;
                            if ( !_NoEncryptTags.Contains( _tmpel.Name.LocalName ) )
                                del.Add( _tmpel );
                            else
                            {
                                if ( _needEncryptTags.Contains( _tmpel.Name.LocalName ) )
                                    _tmpel.Value = sec.Encrypt( _tmpel.Value );
                            }
                        }

                        // Record_C's list also keeps StepName, which Record_B drops.
                        _NoEncryptTags = new List<string>()
                        {   
                            "StepID",
                            "StepName",
                            "KeyName",
                            "InputAns",
                            "Answer",
                            "StepTime"
                        };
                        _needEncryptTags = new List<string>()
                        {   
                            "StepID",
                            "StepName",
                            "KeyName",
                            "InputAns",
                            "Answer",
                            "StepTime"
                        };

                        foreach ( var el in _ope.Descendants( "Record_C" ).Descendants( "DocumentElement" ).Descendants( "SimMAGIC" ).Elements() )
                        {
                            var _tmpel = el;
                            if ( !_NoEncryptTags.Contains( _tmpel.Name.LocalName ) )
                                del.Add( _tmpel );
                            else
                            {
                                if ( _needEncryptTags.Contains( _tmpel.Name.LocalName ) )
                                    _tmpel.Value = sec.Encrypt( _tmpel.Value );
                            }
                        }

                        IEnumerable<XElement> ele = _ope.Descendants( "Record_CONF" );
                        foreach ( var el in ele )
                        {
                            var _tmpel = el;
                            del.Add( _tmpel );
                        }

                        foreach ( var el in del )
                        {
                            var _tmpel = el;
                            _tmpel.Remove();
                        }
                    }

                    try
                    {
                        String url = Config.WebserviceURL;
                        EndpointAddress edAdr = new EndpointAddress( url );
                        // Uses transport security when the URL scheme is https and plain HTTP
                        // otherwise, so the same code works for either kind of endpoint.
                        BasicHttpBinding binding = new BasicHttpBinding( string.Equals( edAdr.Uri.Scheme, "https", StringComparison.OrdinalIgnoreCase ) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None );
                        ServiceReference_NORRIVO.SimServiceSoapClient svClient = new ServiceReference_NORRIVO.SimServiceSoapClient( binding, edAdr );

                        // The handler is attached before the async call starts so the result is
                        // not missed. An error passes "FailandExit" a failure message with the
                        // error text; success logs the result and calls "exitOK".
                        svClient.InsertExamRecordXMLCompleted
                            += ( s, ee ) =>
                                {
                                    if ( ee.Error != null )
                                    {
                                        HtmlPage.Window.Invoke( "FailandExit", "與平台溝通失敗，無法記錄操作資訊至平台！錯誤訊息：" + ee.Error.Message );
                                        return;
                                    }
                                    Debug.WriteLine( ee.Result.ToString() );
                                    HtmlPage.Window.Invoke( "exitOK" );
                                };

                        svClient.InsertExamRecordXMLAsync( _ope );
                    }
                    catch ( Exception ex )
                    {
                        var message = "與平台溝通失敗，無法記錄操作資訊至平台！錯誤訊息：" + ex.Message;
                        HtmlPage.Window.Invoke( "FailandExit", message );
                    }
                }
                else
                    HtmlPage.Window.Invoke( "exitOK" );
            } else
                HtmlPage.Window.Invoke( "exitOK" );
        }
        #endregion
    }
}
