//------------------------------------------------------------------------------
// The strongly typed class of Localization.resx, in the form Visual Studio's
// ResXFileCodeGenerator writes: a static ResourceManager over the neutral strings
// (eBook.Resources.Localization) and one property per key that the code reads as a
// property. Keys read only by name (ResourceManager.GetString) have an entry in the
// .resx and no property. The file is named after the .resx (not .Designer.cs), so the
// build names the .resx resource after this class: eBook.Resources.Localization.
//------------------------------------------------------------------------------

namespace eBook.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Localization {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Localization() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("eBook.Resources.Localization", typeof(Localization).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add new.
        /// </summary>
        public static string AddNew {
            get {
                return ResourceManager.GetString("AddNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjust book layout.
        /// </summary>
        public static string AdjustBookLayoutButton {
            get {
                return ResourceManager.GetString("AdjustBookLayoutButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All steps are complete..
        /// </summary>
        public static string AllstepCompleteMsg {
            get {
                return ResourceManager.GetString("AllstepCompleteMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Animation.
        /// </summary>
        public static string Animation {
            get {
                return ResourceManager.GetString("Animation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow.
        /// </summary>
        public static string ArrowButton {
            get {
                return ResourceManager.GetString("ArrowButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Audio.
        /// </summary>
        public static string Audio {
            get {
                return ResourceManager.GetString("Audio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto play.
        /// </summary>
        public static string AutoButton {
            get {
                return ResourceManager.GetString("AutoButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Background volume.
        /// </summary>
        public static string BackgroundVolumeControlButton {
            get {
                return ResourceManager.GetString("BackgroundVolumeControlButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        public static string BelongGroup {
            get {
                return ResourceManager.GetString("BelongGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bookmark.
        /// </summary>
        public static string BookMarkButton {
            get {
                return ResourceManager.GetString("BookMarkButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bookmark added..
        /// </summary>
        public static string BookMarkDone {
            get {
                return ResourceManager.GetString("BookMarkDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse....
        /// </summary>
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Brush.
        /// </summary>
        public static string BrushButton {
            get {
                return ResourceManager.GetString("BrushButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Button size.
        /// </summary>
        public static string ButtonReSizeButton {
            get {
                return ResourceManager.GetString("ButtonReSizeButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The exam cannot be started..
        /// </summary>
        public static string CannotStartExam {
            get {
                return ResourceManager.GetString("CannotStartExam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Capture.
        /// </summary>
        public static string CaptureButton {
            get {
                return ResourceManager.GetString("CaptureButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please choose a file..
        /// </summary>
        public static string ChooseAFilePlease {
            get {
                return ResourceManager.GetString("ChooseAFilePlease", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear.
        /// </summary>
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to enter the course.
        /// </summary>
        public static string ClickToEnterCourse {
            get {
                return ResourceManager.GetString("ClickToEnterCourse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string close {
            get {
                return ResourceManager.GetString("close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Border style.
        /// </summary>
        public static string cmbBorderStyle {
            get {
                return ResourceManager.GetString("cmbBorderStyle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm.
        /// </summary>
        public static string confirm {
            get {
                return ResourceManager.GetString("confirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm delete.
        /// </summary>
        public static string ConfirmBeforeDelete {
            get {
                return ResourceManager.GetString("ConfirmBeforeDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear the operation records?.
        /// </summary>
        public static string ConfirmClearOPRec {
            get {
                return ResourceManager.GetString("ConfirmClearOPRec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete all objects on this page?.
        /// </summary>
        public static string ConfirmDeleteAll {
            get {
                return ResourceManager.GetString("ConfirmDeleteAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete the selected objects?.
        /// </summary>
        public static string ConfirmToDeleteSelectedObjs {
            get {
                return ResourceManager.GetString("ConfirmToDeleteSelectedObjs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content.
        /// </summary>
        public static string Content {
            get {
                return ResourceManager.GetString("Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete all.
        /// </summary>
        public static string DeleteAllButton {
            get {
                return ResourceManager.GetString("DeleteAllButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete text box.
        /// </summary>
        public static string DeleteTextBoxButton {
            get {
                return ResourceManager.GetString("DeleteTextBoxButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Done and export.
        /// </summary>
        public static string doneAndExport {
            get {
                return ResourceManager.GetString("doneAndExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double page.
        /// </summary>
        public static string DoublePageButton {
            get {
                return ResourceManager.GetString("DoublePageButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag.
        /// </summary>
        public static string DragButton {
            get {
                return ResourceManager.GetString("DragButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drawing board.
        /// </summary>
        public static string DrawingDoardButton {
            get {
                return ResourceManager.GetString("DrawingDoardButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drawing tools.
        /// </summary>
        public static string DrawToolBoxButton {
            get {
                return ResourceManager.GetString("DrawToolBoxButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This page already has a bookmark..
        /// </summary>
        public static string duplicateBookmark {
            get {
                return ResourceManager.GetString("duplicateBookmark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This eBook has expired..
        /// </summary>
        public static string eBookExpired {
            get {
                return ResourceManager.GetString("eBookExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ellipse.
        /// </summary>
        public static string EllipseButton {
            get {
                return ResourceManager.GetString("EllipseButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter your account..
        /// </summary>
        public static string EnterAccountPlz {
            get {
                return ResourceManager.GetString("EnterAccountPlz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter a caption..
        /// </summary>
        public static string EnterCaptionPlease {
            get {
                return ResourceManager.GetString("EnterCaptionPlease", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter a URL..
        /// </summary>
        public static string EnterURLplease {
            get {
                return ResourceManager.GetString("EnterURLplease", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter your user name..
        /// </summary>
        public static string EnterUserNamePlz {
            get {
                return ResourceManager.GetString("EnterUserNamePlz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eraser.
        /// </summary>
        public static string EraseButton {
            get {
                return ResourceManager.GetString("EraseButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The end number must be larger than the start number..
        /// </summary>
        public static string ErrNumEndmustBigger {
            get {
                return ResourceManager.GetString("ErrNumEndmustBigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The end number is not valid..
        /// </summary>
        public static string ErrNumInEND {
            get {
                return ResourceManager.GetString("ErrNumInEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The start number is not valid..
        /// </summary>
        public static string ErrNumInStart {
            get {
                return ResourceManager.GetString("ErrNumInStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The number must be larger than zero..
        /// </summary>
        public static string ErrNumMustBiggerThanZero {
            get {
                return ResourceManager.GetString("ErrNumMustBiggerThanZero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The URL cannot be opened..
        /// </summary>
        public static string ErrOpenURL {
            get {
                return ResourceManager.GetString("ErrOpenURL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This file type cannot be saved..
        /// </summary>
        public static string ErrorFileTypeWhenSave {
            get {
                return ResourceManager.GetString("ErrorFileTypeWhenSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file could not be loaded..
        /// </summary>
        public static string ErrorLoadingFileErr {
            get {
                return ResourceManager.GetString("ErrorLoadingFileErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while loading {0}..
        /// </summary>
        public static string errwhenloading {
            get {
                return ResourceManager.GetString("errwhenloading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exam.
        /// </summary>
        public static string ExamButton {
            get {
                return ResourceManager.GetString("ExamButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The exam result has been sent..
        /// </summary>
        public static string ExamResultSended {
            get {
                return ResourceManager.GetString("ExamResultSended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string exit {
            get {
                return ResourceManager.GetString("exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save and exit?.
        /// </summary>
        public static string ExitAfterSave {
            get {
                return ResourceManager.GetString("ExitAfterSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit and save.
        /// </summary>
        public static string ExitAndSave {
            get {
                return ResourceManager.GetString("ExitAndSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string ExitEbookButton {
            get {
                return ResourceManager.GetString("ExitEbookButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Explorer.
        /// </summary>
        public static string ExplorerButton {
            get {
                return ResourceManager.GetString("ExplorerButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export all records.
        /// </summary>
        public static string ExportAllRecord {
            get {
                return ResourceManager.GetString("ExportAllRecord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export file.
        /// </summary>
        public static string ExportFile {
            get {
                return ResourceManager.GetString("ExportFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export operation records.
        /// </summary>
        public static string ExportOPRecord {
            get {
                return ResourceManager.GetString("ExportOPRecord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export this session's records.
        /// </summary>
        public static string ExportRecordThisTime {
            get {
                return ResourceManager.GetString("ExportRecordThisTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot communicate with the platform: .
        /// </summary>
        public static string FailsToCommunicateWitThePlatform {
            get {
                return ResourceManager.GetString("FailsToCommunicateWitThePlatform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file could not be opened. Please try again..
        /// </summary>
        public static string FailToOpenAndTryAgain {
            get {
                return ResourceManager.GetString("FailToOpenAndTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Draw a number.
        /// </summary>
        public static string FetchNumber {
            get {
                return ResourceManager.GetString("FetchNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fill.
        /// </summary>
        public static string FillButton {
            get {
                return ResourceManager.GetString("FillButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Foreground volume.
        /// </summary>
        public static string ForegroundVolumeControlButton {
            get {
                return ResourceManager.GetString("ForegroundVolumeControlButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        public static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full screen.
        /// </summary>
        public static string FullScreen {
            get {
                return ResourceManager.GetString("FullScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The question could not be loaded..
        /// </summary>
        public static string GetQuestionFail {
            get {
                return ResourceManager.GetString("GetQuestionFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back cover.
        /// </summary>
        public static string GoBackCoverPageButton {
            get {
                return ResourceManager.GetString("GoBackCoverPageButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cover.
        /// </summary>
        public static string GoCoverPageButton {
            get {
                return ResourceManager.GetString("GoCoverPageButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contents.
        /// </summary>
        public static string GoIndexPageButton {
            get {
                return ResourceManager.GetString("GoIndexPageButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bookcase.
        /// </summary>
        public static string GoToBookCaseButton {
            get {
                return ResourceManager.GetString("GoToBookCaseButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide toolbar.
        /// </summary>
        public static string HideModeButton {
            get {
                return ResourceManager.GetString("HideModeButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide text boxes.
        /// </summary>
        public static string HideTextBoxButton {
            get {
                return ResourceManager.GetString("HideTextBoxButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Highlighter.
        /// </summary>
        public static string HightlighButton {
            get {
                return ResourceManager.GetString("HightlighButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hint.
        /// </summary>
        public static string Hint {
            get {
                return ResourceManager.GetString("Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link address.
        /// </summary>
        public static string HypperLinkAddress {
            get {
                return ResourceManager.GetString("HypperLinkAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image.
        /// </summary>
        public static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert object.
        /// </summary>
        public static string InsertObjectButton {
            get {
                return ResourceManager.GetString("InsertObjectButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert picture.
        /// </summary>
        public static string InsertPictureButton {
            get {
                return ResourceManager.GetString("InsertPictureButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to page.
        /// </summary>
        public static string JumpPageButton {
            get {
                return ResourceManager.GetString("JumpPageButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is the last page..
        /// </summary>
        public static string LastPageAlert {
            get {
                return ResourceManager.GetString("LastPageAlert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom bottom left.
        /// </summary>
        public static string LeftBottomZoomButton {
            get {
                return ResourceManager.GetString("LeftBottomZoomButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom top left.
        /// </summary>
        public static string LeftTopZoomButton {
            get {
                return ResourceManager.GetString("LeftTopZoomButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line.
        /// </summary>
        public static string LineButton {
            get {
                return ResourceManager.GetString("LineButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line note.
        /// </summary>
        public static string LineNoteButton {
            get {
                return ResourceManager.GetString("LineNoteButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load.
        /// </summary>
        public static string LoadButton {
            get {
                return ResourceManager.GetString("LoadButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading is complete..
        /// </summary>
        public static string LoadComplete {
            get {
                return ResourceManager.GetString("LoadComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to the page you read last?.
        /// </summary>
        public static string LoadLastPage {
            get {
                return ResourceManager.GetString("LoadLastPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load notes.
        /// </summary>
        public static string LoadNotesButton {
            get {
                return ResourceManager.GetString("LoadNotesButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load the previous settings?.
        /// </summary>
        public static string LoadPrevioursSetting {
            get {
                return ResourceManager.GetString("LoadPrevioursSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local note.
        /// </summary>
        public static string LocalNote {
            get {
                return ResourceManager.GetString("LocalNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Media list.
        /// </summary>
        public static string MediaListButton {
            get {
                return ResourceManager.GetString("MediaListButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Favorites.
        /// </summary>
        public static string MyFavoriteButton {
            get {
                return ResourceManager.GetString("MyFavoriteButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next page.
        /// </summary>
        public static string NextPageButton {
            get {
                return ResourceManager.GetString("NextPageButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No more bookmarks can be added..
        /// </summary>
        public static string NoMoreBookmarks {
            get {
                return ResourceManager.GetString("NoMoreBookmarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This video type is not supported..
        /// </summary>
        public static string NoSupportVideoType {
            get {
                return ResourceManager.GetString("NoSupportVideoType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This action is not allowed..
        /// </summary>
        public static string NotAllowSecurityAction {
            get {
                return ResourceManager.GetString("NotAllowSecurityAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The notes have been saved..
        /// </summary>
        public static string notesaved {
            get {
                return ResourceManager.GetString("notesaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open screenshot sync.
        /// </summary>
        public static string openScreenshotSync {
            get {
                return ResourceManager.GetString("openScreenshotSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page number.
        /// </summary>
        public static string PageNumberButton {
            get {
                return ResourceManager.GetString("PageNumberButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paint.
        /// </summary>
        public static string PaintButton {
            get {
                return ResourceManager.GetString("PaintButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the password..
        /// </summary>
        public static string passwordplz {
            get {
                return ResourceManager.GetString("passwordplz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path.
        /// </summary>
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Play.
        /// </summary>
        public static string PlayButton {
            get {
                return ResourceManager.GetString("PlayButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Previous page.
        /// </summary>
        public static string PrevPageButton {
            get {
                return ResourceManager.GetString("PrevPageButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        public static string PrinterButton {
            get {
                return ResourceManager.GetString("PrinterButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print preview.
        /// </summary>
        public static string PrintPreview {
            get {
                return ResourceManager.GetString("PrintPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The correct answer has been published..
        /// </summary>
        public static string PublishCorrectAnswerSuccess {
            get {
                return ResourceManager.GetString("PublishCorrectAnswerSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Random number.
        /// </summary>
        public static string RandomNumberButton {
            get {
                return ResourceManager.GetString("RandomNumberButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recording failed..
        /// </summary>
        public static string RecodingFailed {
            get {
                return ResourceManager.GetString("RecodingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recording saved..
        /// </summary>
        public static string RecodingSuccess {
            get {
                return ResourceManager.GetString("RecodingSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rectangle.
        /// </summary>
        public static string RectangleButton {
            get {
                return ResourceManager.GetString("RectangleButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string RefreshButton {
            get {
                return ResourceManager.GetString("RefreshButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results.
        /// </summary>
        public static string ResultNumber {
            get {
                return ResourceManager.GetString("ResultNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom bottom right.
        /// </summary>
        public static string RightBottomZoomButton {
            get {
                return ResourceManager.GetString("RightBottomZoomButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom top right.
        /// </summary>
        public static string RightTopZoomButton {
            get {
                return ResourceManager.GetString("RightTopZoomButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save and exit.
        /// </summary>
        public static string SaveAndExit {
            get {
                return ResourceManager.GetString("SaveAndExit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as.
        /// </summary>
        public static string SaveAs {
            get {
                return ResourceManager.GetString("SaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string SaveButton {
            get {
                return ResourceManager.GetString("SaveButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saved..
        /// </summary>
        public static string Saved {
            get {
                return ResourceManager.GetString("Saved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save image.
        /// </summary>
        public static string SaveImage {
            get {
                return ResourceManager.GetString("SaveImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screenshot.
        /// </summary>
        public static string ScreenShotButton {
            get {
                return ResourceManager.GetString("ScreenShotButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching, please wait....
        /// </summary>
        public static string SearchingPleaseWait {
            get {
                return ResourceManager.GetString("SearchingPleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search results.
        /// </summary>
        public static string SearchResult {
            get {
                return ResourceManager.GetString("SearchResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search text.
        /// </summary>
        public static string SearchText {
            get {
                return ResourceManager.GetString("SearchText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select all.
        /// </summary>
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select.
        /// </summary>
        public static string SelectButton {
            get {
                return ResourceManager.GetString("SelectButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom selection.
        /// </summary>
        public static string SelectionZoomButton {
            get {
                return ResourceManager.GetString("SelectionZoomButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The answer could not be sent. .
        /// </summary>
        public static string SendAnswerFail {
            get {
                return ResourceManager.GetString("SendAnswerFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The answer has been sent..
        /// </summary>
        public static string SendAnswerSuccess {
            get {
                return ResourceManager.GetString("SendAnswerSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send exam result.
        /// </summary>
        public static string SendExamResult {
            get {
                return ResourceManager.GetString("SendExamResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The question could not be sent. .
        /// </summary>
        public static string SendQuestionFail {
            get {
                return ResourceManager.GetString("SendQuestionFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show hints.
        /// </summary>
        public static string ShowClueButton {
            get {
                return ResourceManager.GetString("ShowClueButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Introduction.
        /// </summary>
        public static string ShowIntroButton {
            get {
                return ResourceManager.GetString("ShowIntroButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single page.
        /// </summary>
        public static string SinglePageButton {
            get {
                return ResourceManager.GetString("SinglePageButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Border width.
        /// </summary>
        public static string sliderBorderWidth {
            get {
                return ResourceManager.GetString("sliderBorderWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Presentation.
        /// </summary>
        public static string SlTitle {
            get {
                return ResourceManager.GetString("SlTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Practice.
        /// </summary>
        public static string SoTitle {
            get {
                return ResourceManager.GetString("SoTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start exam.
        /// </summary>
        public static string StartExam {
            get {
                return ResourceManager.GetString("StartExam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sticky note.
        /// </summary>
        public static string StickyButton {
            get {
                return ResourceManager.GetString("StickyButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop.
        /// </summary>
        public static string StopButton {
            get {
                return ResourceManager.GetString("StopButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switch toolbar.
        /// </summary>
        public static string SwitchToolBarSettingButton {
            get {
                return ResourceManager.GetString("SwitchToolBarSettingButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sync.
        /// </summary>
        public static string Sync {
            get {
                return ResourceManager.GetString("Sync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Team leader: .
        /// </summary>
        public static string TeamLeader {
            get {
                return ResourceManager.GetString("TeamLeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text box border.
        /// </summary>
        public static string TextBoxBorderButton {
            get {
                return ResourceManager.GetString("TextBoxBorderButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text box.
        /// </summary>
        public static string TextBoxButton {
            get {
                return ResourceManager.GetString("TextBoxButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy text.
        /// </summary>
        public static string TextCopy {
            get {
                return ResourceManager.GetString("TextCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text tools.
        /// </summary>
        public static string TextToolBoxWindowButton {
            get {
                return ResourceManager.GetString("TextToolBoxWindowButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This step is correct..
        /// </summary>
        public static string ThisStepCorrectMsg {
            get {
                return ResourceManager.GetString("ThisStepCorrectMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This step is wrong..
        /// </summary>
        public static string ThisStepWrongMsg {
            get {
                return ResourceManager.GetString("ThisStepWrongMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toolbox.
        /// </summary>
        public static string ToolBoxButton {
            get {
                return ResourceManager.GetString("ToolBoxButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please try again..
        /// </summary>
        public static string TryAgain {
            get {
                return ResourceManager.GetString("TryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload discussion result.
        /// </summary>
        public static string UploadDiscussionResult {
            get {
                return ResourceManager.GetString("UploadDiscussionResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload discussion subject.
        /// </summary>
        public static string UploadDiscussionSubjectButton {
            get {
                return ResourceManager.GetString("UploadDiscussionSubjectButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The quiz has been uploaded..
        /// </summary>
        public static string UploadQuizSuccessed {
            get {
                return ResourceManager.GetString("UploadQuizSuccessed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The record could not be uploaded..
        /// </summary>
        public static string UploadRecordFailed {
            get {
                return ResourceManager.GetString("UploadRecordFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The record has been uploaded..
        /// </summary>
        public static string UploadRecordIsSuccessed {
            get {
                return ResourceManager.GetString("UploadRecordIsSuccessed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The discussion result could not be uploaded..
        /// </summary>
        public static string UploadResultOfDiscussionIsFailed {
            get {
                return ResourceManager.GetString("UploadResultOfDiscussionIsFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The discussion result has been uploaded..
        /// </summary>
        public static string UploadResultOfDiscussionIsSuccessed {
            get {
                return ResourceManager.GetString("UploadResultOfDiscussionIsSuccessed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account.
        /// </summary>
        public static string UserAccount {
            get {
                return ResourceManager.GetString("UserAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The user information in the file is not valid..
        /// </summary>
        public static string UserInforErrinFileChecking {
            get {
                return ResourceManager.GetString("UserInforErrinFileChecking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User name.
        /// </summary>
        public static string UserName {
            get {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation record.
        /// </summary>
        public static string UserOperationRecord {
            get {
                return ResourceManager.GetString("UserOperationRecord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video.
        /// </summary>
        public static string Video {
            get {
                return ResourceManager.GetString("Video", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume.
        /// </summary>
        public static string VolumeControlButton {
            get {
                return ResourceManager.GetString("VolumeControlButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write a comment.
        /// </summary>
        public static string WriteComment {
            get {
                return ResourceManager.GetString("WriteComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom.
        /// </summary>
        public static string ZoomButton {
            get {
                return ResourceManager.GetString("ZoomButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move down.
        /// </summary>
        public static string ZoomDown {
            get {
                return ResourceManager.GetString("ZoomDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom in.
        /// </summary>
        public static string ZoomInButton {
            get {
                return ResourceManager.GetString("ZoomInButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom out.
        /// </summary>
        public static string ZoomOutButton {
            get {
                return ResourceManager.GetString("ZoomOutButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move up.
        /// </summary>
        public static string ZoomUp {
            get {
                return ResourceManager.GetString("ZoomUp", resourceCulture);
            }
        }
    }
}
